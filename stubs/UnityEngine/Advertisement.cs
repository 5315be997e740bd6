// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service is not rebuilt here. Initialize makes it
// initialised at once, and every placement is then ready; a shown video ends at once as watched, or fails
// when the service was not initialised.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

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

		public static void Show(string zoneId, ShowOptions options)
		{
			if(options != null && options.resultCallback != null)
			{
				options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
			}
		}
	}
}
