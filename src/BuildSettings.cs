using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// The build and run settings, on an object of the first scene that lives through every scene
/// change. UserController.InitializeConfig overwrites many of them from ParseConfig after login.
/// </summary>
public class BuildSettings : MonoBehaviour
{
	public static BuildSettings instance;

	/// <summary>
	/// The platform of this build. The loading process, payments and code tables follow it.
	/// </summary>
	public static EnumPlatformType platformTypeID = EnumPlatformType.Android;

	/// <summary>
	/// The root objects that live through every scene change; LoadingController destroys the
	/// others before it loads the next scene.
	/// </summary>
	public static List<string> IMMUTABLE_OBJECT_NAME_LIST = new List<string>() {
		"BuildSettings", "LoadingController", "UserController", "ProgressUtils", "ScreenFader",
		"FacebookLoginController", "ParsePushService", "ImmutableObject"
	};

	[Header("Debug")]
	public bool DebugMode = false;
	public LogManager.DEBUG_LEVEL DebugLevel = LogManager.DEBUG_LEVEL.DEBUG;
	public string TEST_LOGIN_ID = "";

	[Header("Scenes")]
	public string SCENE_NAME_LOGIN = "Login";
	public string SCENE_NAME_LOBBY = "Lobby";
	public string SCENE_NAME_STAGE_01 = "Stage_01";
	public string SCENE_NAME_STAGE_02 = "Stage_02";
	public string SCENE_NAME_STAGE_03 = "Stage_03";
	public bool IS_INIT_LOBBY = true;

	[Header("Market")]
	public string URL_Market_Android = "";
	public string URL_Market_IOS = "";
	public string URL_Market_Amazon = "";

	[Header("Overwritten by ParseConfig")]
	public int COMMON_RETRY_COUNT = 3;
	public int AdvertiseUseType = 1;
	public string[] AdvertisingOrder = new string[0];
	public int MinPointOfStage = 0;
	public int PackageTypeID_FreeOpen = 0;
	public int PackageTypeID_Payment = 0;
	public int PerTimeBonusMinute = 60;
	public int PointByGift = 0;
	public int WatchFreeBonusMegaX = 2;
	public bool IsDuringExam = false;
	public bool isGetBoomer = false;
	public bool EnableRandomBoxForIOS = true;
	public bool EnableRandomBoxForAndroid = true;
	public bool EnableRandomBoxForFacebook = true;

	[Header("Bonus and video")]
	public int MaxCountOfFreeBonus = 10;
	public int WaitNonActionAutoWatchVideo = 3;
	public float WaitTimeForAutoWatchVideo = 3f;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;

			DontDestroyOnLoad(this.gameObject);
		}
	}
}
