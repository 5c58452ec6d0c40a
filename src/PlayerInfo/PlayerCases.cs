using Data;

namespace PlayerInfo
{
	public static class PlayerCases
	{
		/// <summary>
		/// Draws one of the case's prices at random and grants it.
		/// </summary>
		public static Price GenerateLoot(Case lootCase)
		{
			Price loot = lootCase.Prices[UnityEngine.Random.Range(0, lootCase.Prices.Length)];
			Money.Add(loot);
			return loot;
		}
	}
}
