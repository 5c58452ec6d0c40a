// Stand-in for the Unity player: its frame loop, clock, input, log and application settings.
// The game never calls the loop; the host (example/ or a test) runs it frame by frame on a
// simulated clock, so nothing waits in real time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static float now;
		internal static KeyCode released;
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		/// <summary>
		/// One frame: Start for behaviours that have not started, FixedUpdate, Update, coroutines,
		/// tweens, the head of the loading queue, OnGUI; then the clock moves on by deltaTime.
		/// keyUp is a key released in this frame.
		/// </summary>
		public static void Frame(KeyCode keyUp = KeyCode.None)
		{
			released = keyUp;
			MonoBehaviour[] behaviours = Object.live.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToArray();
			// A coroutine started in this frame waits for the next one.
			var routines = behaviours.SelectMany(b => b.coroutines.Select(routine => new { behaviour = b, routine })).ToArray();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Message("Start");
			}
			Send(behaviours, "FixedUpdate");
			Send(behaviours, "Update");
			foreach (var started in routines)
				if (started.behaviour.isActiveAndEnabled && started.behaviour.coroutines.Contains(started.routine) && !MonoBehaviour.Step(started.routine))
					started.behaviour.coroutines.Remove(started.routine);
			DG.Tweening.DOTween.Update();
			if (loads.Count > 0)
				loads[0].Tick();
			Send(behaviours, "OnGUI");
			released = KeyCode.None;
			now += Time.deltaTime;
		}

		private static void Send(MonoBehaviour[] behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.isActiveAndEnabled)
					behaviour.Message(message);
		}

		/// <summary>
		/// Ends the run as the player does on quit: PlayerPrefs are written to their file, and every
		/// object, asset, load and tween is gone. The next run starts on an empty scene at time 0 and
		/// reads the prefs back from the file.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			PlayerPrefs.values = null;
			foreach (Object obj in Object.live.ToArray())
				Object.Destroy(obj);
			loads.Clear();
			DG.Tweening.DOTween.KillAll(false);
			SceneManagement.SceneManager.active = string.Empty;
			now = 0;
		}

		/// <summary>
		/// Sets a serialized field as the scene file does when it loads the object.
		/// </summary>
		public static void Wire(object target, string field, object value)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (info != null)
				{
					info.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			get { return 0.02f; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && key == EngineLoop.released;
		}
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>
		/// The game's version, a project setting: the Version of the game's assembly.
		/// </summary>
		public static string version
		{
			get { return Assembly.Load("Assembly-CSharp").GetName().Version.ToString(3); }
		}

		internal static void Log(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			if (logMessageReceived != null)
				logMessageReceived(text, string.Empty, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Application.Log(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Application.Log(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Application.Log(message, LogType.Error);
		}
	}
}
