// Stand-in for Unity's UI components (UnityEngine.UI) and UnityEvent: only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	/// <summary>
	/// Image and Text here only hold their values and draw nothing on screen.
	/// </summary>
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public TextAnchor alignment;

		/// <summary>
		/// There is no font here: every character advances by 10 pixels.
		/// </summary>
		public float preferredWidth
		{
			get { return text.Length * 10f; }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		private readonly List<Delegate> calls = new List<Delegate>();

		protected void Add(Delegate call)
		{
			calls.Add(call);
		}

		protected void Remove(Delegate call)
		{
			calls.Remove(call);
		}

		protected IEnumerable<T> Calls<T>()
		{
			return calls.ToArray().Cast<T>();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls<UnityAction<T0>>())
				call(arg0);
		}
	}

	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			Remove(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> call in Calls<UnityAction<T0, T1>>())
				call(arg0, arg1);
		}
	}

	/// <summary>
	/// Unlike Unity's, this three-argument event has no AddListener, RemoveListener or Invoke.
	/// </summary>
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
	}
}
