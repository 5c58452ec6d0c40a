/*
 * Pairs a sprite with a Money.Param; MoneyIconList builds its icon lookup from an array of these.
 */
using System;
using UnityEngine;

namespace PlayerInfo
{
	[Serializable]
	public class ResourceIcon
	{
		public Sprite Icon;
		public Money.Param ResourceType;
	}
}
