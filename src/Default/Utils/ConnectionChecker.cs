/*
 * Checks connectivity by requesting a timestamp from a server. It calls onSuccess only if the
 * reply parses to a positive number, and onFail otherwise. The coroutines run on a persistent
 * object that is created on first use.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Default.Utils
{
    public static class ConnectionChecker
    {
        static EmptyBehaviour coroutineOwner;
        internal static string server = "http://api.timeservice.example/timestamp.php";
        public static void Check(Action onSuccess = null, Action onFail = null)
        {
            if (coroutineOwner == null)
            {
                coroutineOwner = new GameObject("connectionChecker").AddComponent<EmptyBehaviour>();
                UnityEngine.Object.DontDestroyOnLoad(coroutineOwner.gameObject);
            }

            coroutineOwner.StartCoroutine(CheckCoroutine(onSuccess, onFail));
        }
        static IEnumerator CheckCoroutine(Action onSuccess, Action onFail)
        {
            WWW request = new WWW(server);
            yield return request;

            if (request.isDone)
            {
                long time = 0;
                // A failed parse leaves time at 0, so a non-numeric reply counts as a failure, the
                // same as a reply of zero.
                long.TryParse(request.text, out time);

                if (time > 0)
                {
                    if(onSuccess != null)
                        onSuccess();
                    yield break;
                }
            }
            if (onFail != null)
                onFail();
        }
    }
}
