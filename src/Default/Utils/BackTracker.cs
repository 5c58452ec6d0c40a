/*
 * When Escape is released, raises the static OnBackClick event and then sends an OnBackClick
 * message to this object's components.
 */
using System;
using UnityEngine;

namespace Default.Utils
{
    public class BackTracker : MonoBehaviour
    {
        public static event Action OnBackClick;

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if(OnBackClick != null)
                    OnBackClick();

                SendMessage("OnBackClick");
            }
        }
    }
}
