using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The weapons table of the game-design data, the Resources asset "GD/WeaponList".
	/// </summary>
	public class WeaponList : ScriptableObject
	{
		public string[] items;

		private static string[] weapons = new string[0];

		/// <summary>
		/// Loads the table asynchronously and calls onLoaded once it is in.
		/// </summary>
		public static void LoadFromGD(Action onLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<WeaponList>("GD/WeaponList");
			request.completed += operation =>
			{
				weapons = ((WeaponList)request.asset).items;
				onLoaded();
			};
		}
	}
}
