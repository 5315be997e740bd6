// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service is not rebuilt here; the stand-in
// reports itself initialised.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized
		{
			get { return true; }
		}
	}
}
