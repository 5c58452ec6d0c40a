// Stand-in for the Unity engine's objects: UnityEngine.Object, GameObject, components and the
// messages Unity sends to a MonoBehaviour. Unity does not run here; these are the members the
// game's scripts call, behaving as Unity's do for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();

		[SerializeField]
		private string m_Name;

		private bool destroyed;

		public Object()
		{
			live.Add(this);
		}

		public string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return a ? ReferenceEquals(a, b) : !b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Calls the message method of that name, if the object has one; a Start or other message
		/// that returns an IEnumerator runs as a coroutine.
		/// </summary>
		internal bool Message(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info == null)
				return false;
			IEnumerator routine = info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
			if (routine != null)
				((MonoBehaviour)this).StartCoroutine(routine);
			return true;
		}

		public static void Destroy(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component component in go.components.ToArray())
					Destroy(component);
				go.transform.parent = null;
			}
			MonoBehaviour behaviour = obj as MonoBehaviour;
			if (behaviour != null && behaviour.awake)
			{
				if (behaviour.isActiveAndEnabled)
					behaviour.Enable(false);
				behaviour.Message("OnDestroy");
			}
			Component removed = obj as Component;
			if (removed != null)
				removed.gameObject.components.Remove(removed);
			obj.destroyed = true;
			live.Remove(obj);
		}

		/// <summary>
		/// Keeps the object's root GameObject, and so all below it, through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Transform root = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
			while (root.parent != null)
				root = root.parent;
			root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return live.OfType<T>().FirstOrDefault(o => !(o is Component) || (o as Component).gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Copies the object itself; a prefab's hierarchy is engine content that is not here.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			T copy = (T)original.MemberwiseClone();
			live.Add(copy);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		private bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Adding a RectTransform replaces the plain Transform, as on a UI object. A behaviour added
		/// to an active object gets Awake and OnEnable at once, else when the object is activated.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			if (component is Transform)
			{
				components.Remove(transform);
				transform = component as Transform;
			}
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy)
				behaviour.Enable(true);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>
		/// Sends OnEnable or OnDisable to the behaviours that this changes, and deactivating stops
		/// their coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Propagate(value);
		}

		private void Propagate(bool on)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Enable(on);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.active)
					child.gameObject.Propagate(on);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 position;

		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles += eulers;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}

	public class Behaviour : Component
	{
		public bool isActiveAndEnabled
		{
			get { return this && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;
		internal readonly List<Stack<IEnumerator>> coroutines = new List<Stack<IEnumerator>>();

		internal void Enable(bool on)
		{
			if (on && !awake)
			{
				awake = true;
				Message("Awake");
			}
			Message(on ? "OnEnable" : "OnDisable");
			if (!on)
				coroutines.Clear();
		}

		/// <summary>
		/// Runs the routine at once up to its first yield, then once a frame while it waits on null,
		/// a nested routine, a yield instruction or an AsyncOperation.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Stack<IEnumerator> stack = new Stack<IEnumerator>();
			stack.Push(routine);
			if (Step(stack) && isActiveAndEnabled)
				coroutines.Add(stack);
		}

		internal static bool Step(Stack<IEnumerator> stack)
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested == null)
					return true;
				stack.Push(nested);
			}
			return false;
		}

		/// <summary>
		/// Calls the method on every behaviour of this object; logs an error when none has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				received |= behaviour.Message(methodName);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		[SerializeField]
		private float m_Length;

		public float length
		{
			get { return m_Length; }
		}
	}

	/// <summary>
	/// There is no sound device: a source plays nothing and keeps its state.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1;
		public float minDistance = 1;
		public float maxDistance = 500;
		public float spatialBlend;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
