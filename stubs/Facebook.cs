// Stand-in for the Facebook SDK, which is not rebuilt: there is nothing to connect to here.
namespace Facebook.Unity
{
	public static class FB
	{
		public static void Init()
		{
			UnityEngine.Debug.Log("FB.Init: no social service here");
		}
	}
}
