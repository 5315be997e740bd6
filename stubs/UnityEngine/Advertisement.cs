// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service is not rebuilt here. Initialize makes it
// initialised at once, and every placement is then ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool initialized;

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static void Initialize(string appId, bool testMode = false)
		{
			initialized = true;
		}

		public static bool IsReady(string zoneId = null)
		{
			return initialized;
		}
	}
}
