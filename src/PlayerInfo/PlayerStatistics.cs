using Dordevel;

namespace PlayerInfo
{
	public static class PlayerStatistics
	{
		public enum ParamType
		{
			GameStart,
		}

		/// <summary>
		/// The saved count, 0 when none is saved.
		/// </summary>
		public static int Get(ParamType type)
		{
			return SavePrefs.GetInt("PlayerStatistics_" + type);
		}
	}
}
