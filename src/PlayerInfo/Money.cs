/*
 * Static store of currency and experience amounts. Each amount is cached in memory and copied to a
 * SavePrefs key made of "PlayerInfo_Money_" and the Param name. Set updates both and raises
 * OnParamChanged, and Add and Check build on Set and on the cache. Price pairs a Param with an
 * amount, and MoneyIconList maps each Param to a sprite.
 */
using System;
using System.Collections.Generic;
using Default.Utils;
using UnityEngine;
using Dordevel;

namespace PlayerInfo
{
	public static class Money
	{
		public enum Param
		{
			Money,
			PremiumMoney,
			Experience,
		}

		public static Event<Param, int> OnParamChanged;

		/// <summary>
		/// The event is created here, so listeners can subscribe before Init runs.
		/// </summary>
		static Money()
		{
			OnParamChanged = new Event<Param, int>();
		}

		private static Dictionary<Param, SInt> _values;
		
		/// <summary>
		/// Must run before Get, Set, Add or Check. SetDefaults runs first so that every key has a
		/// value to read. The loop casts 0 up to the name count minus 1 to Param, which relies on
		/// the enum values being consecutive from zero.
		/// </summary>
		public static void Init()
		{
			SetDefaults();
			_values = new Dictionary<Param, SInt>();
			
			for (int i = 0; i < Enum.GetNames(typeof(Param)).Length; i++)
			{
				_values.Add((Param)i, new SInt(SavePrefs.GetInt("PlayerInfo_Money_"+(Param)i)));
			}
		}

		public static int Get(Param key)
		{
			return _values[key].Value;
		}

		/// <summary>
		/// The pref is written before the cache and the event, so listeners receive the value
		/// already stored.
		/// </summary>
		public static void Set(Param key, int value)
		{
			SavePrefs.SetInt("PlayerInfo_Money_"+key, value);
			_values[key].Value = value;
			if (OnParamChanged != null)
			{
				OnParamChanged.Invoke(key, value);
			}
		}

		/// <summary>
		/// Floors the result at zero. For example, a balance of 30 plus -50 becomes 0.
		/// </summary>
		public static void Add(Param key, int value)
		{
			int resultingAmount = _values[key].Value + value;
			if (resultingAmount < 0)
			{
				resultingAmount = 0;
			}
			Set(key, resultingAmount);
		}

		public static bool Check(Param key, int value)
		{
			return _values[key].Value >= value;
		}

		/// <summary>
		/// Writes only keys that are missing, so amounts already saved are left as they are.
		/// </summary>
		public static void SetDefaults()
		{
            if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.Money))
            {
                SavePrefs.SetInt("PlayerInfo_Money_" + Param.Money, 11111111);
            }
            if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.PremiumMoney))
            {
                SavePrefs.SetInt("PlayerInfo_Money_" + Param.PremiumMoney, 11111111);
            }
            if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.Experience))
            {
                SavePrefs.SetInt("PlayerInfo_Money_" + Param.Experience, 11111111);
            }
		}

		public static void Add(Price price)
		{
			Add(price.Type, price.Value);
		}

		/// <summary>
		/// With minus set, each amount is subtracted. There is no balance check here, and each
		/// entry is floored at zero separately.
		/// </summary>
		public static void Add(Price[] price, bool minus = false)
		{
			for (int i = 0; i < price.Length; i++)
			{
				if (minus)
				{
					Add(price[i].Type, -price[i].Value);
				}
				else
				{
					Add(price[i].Type, price[i].Value);
				}
			}
		}

		public static bool Check(Price price)
		{
			return Check(price.Type, price.Value);
		}

		/// <summary>
		/// True for an empty array. Each entry is compared with the full balance on its own, so two
		/// entries of the same type are not added together.
		/// </summary>
		public static bool Check(Price[] price)
		{
			for (int i = 0; i < price.Length; i++)
			{
				if (!Check(price[i].Type, price[i].Value))
				{
					return false;
				}
			}

			return true;
		}
	}

	[Serializable]
	public class Price
	{
		public Money.Param Type;
		public int Value;
		
		public Price(Money.Param Type = Money.Param.Money, int amount = 0)
		{
			this.Type = Type;
			Value = amount;
		}

		/// <summary>
		/// Each operator returns a new Price and leaves its operands unchanged.
		/// </summary>
		public static Price operator -(Price x)
		{
			return new Price(x.Type, -x.Value);
		}

		public static Price operator *(Price x, int y)
		{
			return new Price(x.Type, x.Value*y);
		}

		public static Price operator *(int x, Price y)
		{
			return new Price(y.Type, y.Value*x);
		}
	}

    [Serializable]
	public class MoneyIcon
	{
		public Money.Param Type;

        public Sprite Icon;
	}

	[CreateAssetMenu(fileName = "Assets/Resources/Params/MoneyIconList", menuName = "GameConfigs/PlayerInfo/MoneyIconList", order = 1)]
	public class MoneyIconList : ScriptableObject
	{
		public ResourceIcon[] ResourceIcons;
		private Dictionary<Money.Param, Sprite> icons;


		private static MoneyIconList instance;

		/// <summary>
		/// Loads the asset from Resources at "Params/MoneyIconList" on first access and builds the
		/// icon lookup once.
		/// </summary>
		public static MoneyIconList Instance
		{
			get
			{
				if (instance != null)
					return instance;
				instance = Resources.Load<MoneyIconList>("Params/MoneyIconList");
				instance.FillIcons();
				return instance;
			}
		}

		/// <summary>
		/// Dictionary.Add throws if two entries share a resource type.
		/// </summary>
		private void FillIcons()
		{
			icons = new Dictionary<Money.Param, Sprite>();
			for (int i = 0; i < ResourceIcons.Length; i++)
			{
				icons.Add(ResourceIcons[i].ResourceType, ResourceIcons[i].Icon);
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a Param that has no icon entry.
		/// </summary>
		public static Sprite GetIcon(Money.Param type)
		{
			return Instance.icons[type];
		}
    }
}
