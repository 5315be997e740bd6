/*
 * Static helpers for platform and device queries. The platform checks read
 * BuildSettings.platformTypeID. GoToMarket opens the store URL for the matching platform from
 * BuildSettings.instance and does nothing on any other platform. CheckInternetConnection is a
 * coroutine that reports whether a web request succeeded through a callback.
 */
using UnityEngine;

using System.Collections;

public class DeviceUtils
{
		public DeviceUtils ()
		{
		}

		public static string CurrentDeviceType ()
		{
				// Any platform other than Android, Amazon or iOS falls through to the web player
				// value.
				string deviceTypeString = DeviceType.WebPlayer;

				if (BuildSettings.platformTypeID == EnumPlatformType.Android) {
						deviceTypeString = DeviceType.Android;
				}
				if (BuildSettings.platformTypeID == EnumPlatformType.Amazon) {
						deviceTypeString = DeviceType.Amazon;
				}
				if (BuildSettings.platformTypeID == EnumPlatformType.IOS) {
						deviceTypeString = DeviceType.iOS;
				}

				return deviceTypeString;
		}

		public static string GetDeviceToken ()
		{
				return SystemInfo.deviceUniqueIdentifier;
		}

		public static void NonSleep ()
		{
				// Stops the screen from dimming or sleeping while the app runs.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		public static void GoToMarket ()
		{
				if (BuildSettings.platformTypeID == EnumPlatformType.Android) {
						Application.OpenURL (BuildSettings.instance.URL_Market_Android);
				}
				if (BuildSettings.platformTypeID == EnumPlatformType.Amazon) {
						Application.OpenURL (BuildSettings.instance.URL_Market_Amazon);
				}
				if (BuildSettings.platformTypeID == EnumPlatformType.IOS) {
						Application.OpenURL (BuildSettings.instance.URL_Market_IOS);
				}
		}

		public static string GetSystemLanguage ()
		{
				return Application.systemLanguage.ToString();
		}

		public static IEnumerator CheckInternetConnection(System.Action<bool> action)
		{
				// Waits one frame before the request starts.
				yield return null;
				
				LogManager.D("Check Internet Connection");
				
				WWW www = new WWW("http://google.com");

				yield return www;

				// Any request error, including having no network, counts as offline. The callback
				// runs exactly once whichever way the request ends.
				if(www.error !=null)
				{
						action(false);
				}else{
						action(true);
				}
		}
}
