/*
 * Serializable UnityEvent subclasses taking one to three arguments, so the Inspector can edit
 * them.
 */
using System;
using UnityEngine.Events;

namespace Default.Utils
{
    [Serializable]
    public class Event<T> : UnityEvent<T>
    {

    }

    [Serializable]
    public class Event<T, K> : UnityEvent<T, K>
    {

    }

    [Serializable]
    public class Event<T, K, M> : UnityEvent<T, K, M>
    {

    }
}
