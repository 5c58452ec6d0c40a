using System.Collections.Generic;
using System.Linq;
using Data;
using Dordevel;

namespace PlayerInfo
{
	/// <summary>
	/// The player's units: one for each unit of the catalogue, and the names of those available.
	/// </summary>
	public static class Units
	{
		public class Unit
		{
			public Unit(UnitsInfo.Unit info)
			{
				Info = info;
			}

			public UnitsInfo.Unit Info { get; private set; }
		}

		private const string savePref = "playerInfo_availableUnits";

		private static List<Unit> units = new List<Unit>();

		private static string[] available = new string[0];

		/// <summary>
		/// The first unit of the catalogue is available when nothing is saved.
		/// </summary>
		public static void Init()
		{
			UnitsInfo.Unit[] catalogue = UnitsInfo.GetAllUnits();
			units = catalogue.Select(info => new Unit(info)).ToList();
			available = SavePrefs.Get(savePref, catalogue.Take(1).Select(info => info.Name).ToArray());
		}

		public static List<Unit> GetAllAvailable()
		{
			return units.Where(unit => available.Contains(unit.Info.Name)).ToList();
		}

		/// <summary>
		/// Null for a name that is not in the catalogue.
		/// </summary>
		public static Unit Get(string name)
		{
			return units.Find(unit => unit.Info.Name == name);
		}
	}
}
