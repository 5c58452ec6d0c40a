// Stand-in for Unity's assets, saves, scenes, yield instructions and web requests: Resources
// (JSON assets under Resources/ beside the program), JsonUtility (through Newtonsoft.Json),
// PlayerPrefs (one JSON file), SceneManager, AsyncOperation, WaitForSecondsRealtime and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting
		{
			get { return false; }
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float until;

		public WaitForSecondsRealtime(float time)
		{
			until = EngineLoop.now + time;
		}

		public override bool keepWaiting
		{
			get { return EngineLoop.now < until; }
		}
	}

	/// <summary>
	/// Loads queue up and the engine moves only the first on, one frame at a time: progress climbs
	/// to 0.9 and stops there until the frame that activates the load, which ends it.
	/// </summary>
	public class AsyncOperation : CustomYieldInstruction
	{
		internal Action activate;

		internal AsyncOperation()
		{
			EngineLoop.loads.Add(this);
		}

		public event Action<AsyncOperation> completed;

		public float progress { get; private set; }

		public bool isDone { get; private set; }

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		internal void Tick()
		{
			if (progress < 0.9f)
			{
				progress = Mathf.Min(progress + 0.3f, 0.9f);
				return;
			}
			EngineLoop.loads.Remove(this);
			activate();
			progress = 1;
			isDone = true;
			if (completed != null)
				completed(this);
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/path.json into a new asset of type T and sends it OnEnable; null when
		/// there is no such file. Prefabs are engine content, so a component is never found.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (typeof(Component).IsAssignableFrom(typeof(T)) || !File.Exists(file))
				return null;
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			asset.name = Path.GetFileName(path);
			asset.Message("OnEnable");
			return asset;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest();
			request.activate = () => request.asset = Load<T>(path);
			return request;
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		/// <summary>
		/// Empty text gives null.
		/// </summary>
		public static T FromJson<T>(string json)
		{
			return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
		}

		/// <summary>
		/// Unity's rule: fields that are public or [SerializeField], not static or readonly, and no
		/// properties.
		/// </summary>
		private class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type type = objectType; type != null; type = type.BaseType)
					members.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(field => (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly));
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.json beside the program; Save, and quitting, write the file.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		internal static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
		}

		public static void Save()
		{
			File.WriteAllText(file, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}

	/// <summary>
	/// A real HTTP GET, made when it is created, through the proxy that http_proxy names; on
	/// failure text is empty.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		public WWW(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
					text = client.GetStringAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception)
			{
				text = string.Empty;
			}
		}

		public string text { get; private set; }

		public bool isDone
		{
			get { return true; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>
	/// Opening a scene destroys every object that was not kept with DontDestroyOnLoad.
	/// </summary>
	public static class SceneManager
	{
		internal static string active = string.Empty;

		public static Scene GetActiveScene()
		{
			return new Scene { name = active };
		}

		public static void LoadScene(string sceneName)
		{
			Open(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return new AsyncOperation { activate = () => Open(sceneName) };
		}

		private static void Open(string sceneName)
		{
			foreach (GameObject go in Object.live.OfType<GameObject>().Where(g => g.transform.parent == null && !g.kept).ToArray())
				Object.Destroy(go);
			active = sceneName;
		}
	}
}
