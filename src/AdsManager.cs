using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;

/// <summary>
/// Plays a video ad for a bonus and reports how it ended.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	/// <summary>
	/// Raised only for a video watched to its end, with where it played: "UnityAds", or "Facebook"
	/// for the Facebook build's own video view. The listeners pass it on as the bonus's viewAdType.
	/// </summary>
	public static event Action<string> OnFinishedAdvertiseViewResult;

	private const string AD_VIEW_TYPE_UNITY_ADS = "UnityAds";

	private int countOfListener = 0;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// Each view that offers a video listens while it is shown; a result is reported only while one
	/// listens.
	/// </summary>
	public void InitListener()
	{
		countOfListener++;
	}

	public void UnInitListener()
	{
		if (countOfListener > 0)
		{
			countOfListener--;
		}
	}

	public void PlayAdvertise(FBWatchingVideoView watchingVideoView, Button[] buttons, string bonusType)
	{
		PlayAdvertise(watchingVideoView, buttons, false, bonusType);
	}

	/// <summary>
	/// The buttons stay disabled while the video plays, and after a watched one; a skipped or failed
	/// video gives them back. skippable plays the "video" placement, otherwise "rewardedVideo".
	/// </summary>
	public void PlayAdvertise(FBWatchingVideoView watchingVideoView, Button[] buttons, bool skippable, string bonusType)
	{
		LogManager.D("PlayAdvertise, bonusType : " + bonusType + ", skippable : " + skippable);
		SetInteractable(buttons, false);

		if (BuildSettings.platformTypeID == EnumPlatformType.Facebook)
		{
			watchingVideoView.Show(() => OnFinishedAdvertise(EnumPlatformType.Facebook.ToString(), bonusType));
			return;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = (result) =>
		{
			LogManager.D("PlayAdvertise, result : " + result);
			if (result == ShowResult.Finished)
			{
				OnFinishedAdvertise(AD_VIEW_TYPE_UNITY_ADS, bonusType);
			}
			else
			{
				SetInteractable(buttons, true);
			}
		};
		Advertisement.Show(skippable ? "video" : "rewardedVideo", options);
	}

	private void OnFinishedAdvertise(string adViewType, string bonusType)
	{
		if (TimeBonusService.instance != null)
		{
			StartCoroutine(TimeBonusService.instance.InsertLogAllAdView(bonusType));
		}

		if (countOfListener > 0 && OnFinishedAdvertiseViewResult != null)
		{
			OnFinishedAdvertiseViewResult(adViewType);
		}
	}

	private void SetInteractable(Button[] buttons, bool interactable)
	{
		foreach (Button button in buttons)
		{
			if (button != null)
			{
				button.interactable = interactable;
			}
		}
	}
}
