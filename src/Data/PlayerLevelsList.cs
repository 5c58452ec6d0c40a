using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The player's levels in order from level 1: the experience that reaches each and its reward.
	/// </summary>
	[CreateAssetMenu(fileName = "Assets/Resources/PlayerLevelsList", menuName = "GameConfigs/Base/PlayerLevelsList", order = 1)]
	public class PlayerLevelsList : ScriptableObject
	{
		[Serializable]
		public class Level
		{
			public int Experience;
			public LevelReward Reward;
		}

		public Level[] levels;

		private static PlayerLevelsList instance;

		public static PlayerLevelsList Instance
		{
			get
			{
				if (instance == null)
					instance = Resources.Load<PlayerLevelsList>("PlayerLevelsList");
				return instance;
			}
		}

		/// <summary>
		/// The reward of a 1-based level; null for a level with none or past the last.
		/// </summary>
		public static LevelReward GetReward(int level)
		{
			if (level < 1 || level > Instance.levels.Length)
				return null;
			return Instance.levels[level - 1].Reward;
		}
	}
}
