using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A sound chosen by name in the inspector.
	/// </summary>
	[Serializable]
	public class SoundName
	{
		public string Name;
	}

	/// <summary>
	/// The game's sounds, the Resources asset "SoundList"; each clip is found by its name.
	/// </summary>
	[CreateAssetMenu(fileName = "Assets/Resources/SoundList", menuName = "GameConfigs/Base/SoundList", order = 1)]
	public class SoundList : ScriptableObject
	{
		public AudioClip[] items;

		private static SoundList instance;

		/// <summary>
		/// Null for a name that has no clip.
		/// </summary>
		public static AudioClip GetSound(string name)
		{
			if (instance == null)
				instance = Resources.Load<SoundList>("SoundList");
			return Array.Find(instance.items, clip => clip.name == name);
		}
	}
}
