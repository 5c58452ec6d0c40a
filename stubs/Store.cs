// Stand-in for the app store's billing service, which is not rebuilt: no store is reached, and it
// answers that nothing has been bought.
using System;

namespace Store
{
	public static class Billing
	{
		public static void Connect(Action<string[]> onConnected)
		{
			onConnected(new string[0]);
		}
	}
}
