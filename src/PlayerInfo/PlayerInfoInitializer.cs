namespace PlayerInfo
{
	public static class PlayerInfoInitializer
	{
		/// <summary>
		/// Loads the player's balances, maps and units from the save; needs the units catalogue.
		/// </summary>
		public static void Init()
		{
			Money.Init();
			Maps.Init();
			Units.Init();
		}
	}
}
