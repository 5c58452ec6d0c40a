using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The units table of the game-design data, the Resources asset "GD/UnitsInfo".
	/// </summary>
	public class UnitsInfo : ScriptableObject
	{
		[Serializable]
		public class Unit
		{
			public string Name;
			public Sprite Icon;
		}

		public Unit[] items;

		private static Unit[] units = new Unit[0];

		/// <summary>
		/// Loads the table asynchronously and calls onLoaded once it is in.
		/// </summary>
		public static void LoadFromGD(Action onLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<UnitsInfo>("GD/UnitsInfo");
			request.completed += operation =>
			{
				units = ((UnitsInfo)request.asset).items;
				onLoaded();
			};
		}

		public static Unit[] GetAllUnits()
		{
			return units;
		}

		/// <summary>
		/// Null for a name that is not in the table.
		/// </summary>
		public static Unit GetUnit(string name)
		{
			return Array.Find(units, unit => unit.Name == name);
		}
	}
}
