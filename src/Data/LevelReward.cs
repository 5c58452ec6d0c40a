/*
 * Describes one reward as a type plus a text Value, which the getters parse when read into a map
 * ID, a price, a unit with experience, or a case.
 */
using System;
using PlayerInfo;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class LevelReward
	{
		public enum RewardType
		{
			Unit,
			Map,
			Case,
			Money,
		}

		public RewardType Type;

		public string Value;

		public int MapId
		{
			get
			{
				int id;
				// Returns 0 when Value is not a whole number.
				return int.TryParse(Value, out id) ? id : 0;
			}
		}

		/// <summary>
		/// Value has the form "currency,amount". For example, "crystal,50" gives PremiumMoney 50,
		/// and "coin,100" gives Money 100. Other names go through Enum.Parse ignoring case, and a
		/// name that fails to parse falls back to Money. The amount is taken from the last part and
		/// is 0 if it does not parse.
		/// </summary>
		public Price Price
		{
			get
			{
				var parts = Value.Split(',');

				var param = Money.Param.Money;
				try
				{
					switch (parts[0].ToLower())
					{
						case "coin": param = Money.Param.Money; break;
						case "crystal": param = Money.Param.PremiumMoney; break;
						default: param = (Money.Param)Enum.Parse(typeof(Money.Param), parts[0], true); break;
					}
				}
				catch { }


				int count;
				int.TryParse(parts[parts.Length - 1], out count);

				return new Price(param, count);
			}
		}
		/// <summary>
		/// Value has the form "unitName,experience". The method returns true if the experience part
		/// parses or if a unit with that name is found.
		/// </summary>
		public bool GetUnit(out Units.Unit unit, out int experience)
		{
			var parts = Value.Split(',');

			unit = Units.Get(parts[0]);
			return int.TryParse(parts[parts.Length - 1], out experience) || unit != null;
		}

		public LevelReward Clone
		{
			get
			{
				return MemberwiseClone() as LevelReward;
			}
		}

		public Case Case
		{
			get
			{
				return CaseList.GetCase(Value);
			}
		}
	}
}
