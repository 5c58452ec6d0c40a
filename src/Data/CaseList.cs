using System;
using PlayerInfo;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A loot case: opening it grants one of its prices.
	/// </summary>
	[Serializable]
	public class Case
	{
		public string Name;
		public Price[] Prices;
	}

	/// <summary>
	/// The cases table of the game-design data, the Resources asset "GD/CaseList".
	/// </summary>
	public class CaseList : ScriptableObject
	{
		public Case[] items;

		private static Case[] cases = new Case[0];

		/// <summary>
		/// Loads the table asynchronously and calls onLoaded once it is in.
		/// </summary>
		public static void LoadFromGD(Action onLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<CaseList>("GD/CaseList");
			request.completed += operation =>
			{
				cases = ((CaseList)request.asset).items;
				onLoaded();
			};
		}

		/// <summary>
		/// Null for a name that is not in the table.
		/// </summary>
		public static Case GetCase(string name)
		{
			return Array.Find(cases, lootCase => lootCase.Name == name);
		}
	}
}
