/*
 * Exposes AvgFPS as the mean of the FPS array, and deactivates its own object when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Default.Utils
{
    public class FPSDebug : MonoBehaviour
    {
        private int counter;
        private float[] FPS;
        private float lastFpsCheck;
        private Text text;

        public float AvgFPS
        {
            get { return FPS.Average(); }
        }

        private void Start()
        {
            gameObject.SetActive(false);
        }
    }
}
