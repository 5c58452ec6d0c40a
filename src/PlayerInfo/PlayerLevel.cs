using System.Linq;
using Data;
using UnityEngine;

namespace PlayerInfo
{
	public static class PlayerLevel
	{
		/// <summary>
		/// 1-based: the number of levels whose experience the player's Experience has reached.
		/// </summary>
		public static int Level
		{
			get
			{
				int experience = Money.Get(Money.Param.Experience);
				return Mathf.Max(1, PlayerLevelsList.Instance.levels.Count(level => level.Experience <= experience));
			}
		}
	}
}
