using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts the video ad service and tells whether a video is ready.
/// </summary>
public class AdsInitializer : MonoBehaviour
{
	public static AdsInitializer instance;

	public string gameID = "";
	public bool testMode = false;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		if (!Advertisement.isInitialized)
		{
			LogManager.D("AdsInitializer, Initialize : " + gameID);
			Advertisement.Initialize(gameID, testMode);
		}
	}

	/// <summary>
	/// A skippable video plays from the "video" placement, a rewarded one from "rewardedVideo".
	/// </summary>
	public bool IsReadyAdvertise(bool skippable)
	{
		return Advertisement.isInitialized && Advertisement.IsReady(skippable ? "video" : "rewardedVideo");
	}
}
