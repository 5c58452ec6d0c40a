/*
 * Rotates its object every frame by speed, in degrees per second, about the local axes.
 */
using UnityEngine;

namespace Default.Utils
{
    public class AutoRotation : MonoBehaviour
    {
        [SerializeField]
        private Vector3 speed;

        private void Update()
        {
            transform.Rotate(speed * Time.deltaTime);
        }
    }
}
