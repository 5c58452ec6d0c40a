using System;
using System.Collections;
using UnityEngine;

namespace Default.Utils
{
    /// <summary>
    /// Server time: Init asks the time service that ConnectionChecker names for its timestamp and
    /// keeps the offset from the local clock, which stays zero while the service cannot be reached.
    /// </summary>
    public static class SynchronizedTime
    {
        public static TimeSpan Offset { get; private set; }

        public static void Init()
        {
            Offset = TimeSpan.Zero;
            // Kept across scene loads so that a slow reply still arrives after the boot scene.
            EmptyBehaviour owner = new GameObject("synchronizedTime").AddComponent<EmptyBehaviour>();
            UnityEngine.Object.DontDestroyOnLoad(owner.gameObject);
            owner.StartCoroutine(Request(owner));
        }

        private static IEnumerator Request(EmptyBehaviour owner)
        {
            WWW request = new WWW(ConnectionChecker.server);
            yield return request;

            long time;
            if (long.TryParse(request.text, out time) && time > 0)
                Offset = DateTimeOffset.FromUnixTimeSeconds(time).UtcDateTime - DateTime.UtcNow;
            UnityEngine.Object.Destroy(owner.gameObject);
        }
    }
}
