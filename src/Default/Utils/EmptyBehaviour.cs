/*
 * Bare MonoBehaviour that ConnectionChecker uses to run its coroutines.
 */
using UnityEngine;

namespace Default.Utils
{
    public class EmptyBehaviour : MonoBehaviour
    {

    }
}
