using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;
using System.Collections.Generic;

/// <summary>
/// Plays a video ad for a bonus and reports how it ended.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	private static readonly List<Action<string>> listeners = new List<Action<string>>();

	/// <summary>
	/// Raised only for a video watched to its end, and only to the listening view that played it,
	/// with where it played: "UnityAds", or "Facebook" for the Facebook build's own video view. The
	/// listeners pass it on as the bonus's viewAdType.
	/// </summary>
	public static event Action<string> OnFinishedAdvertiseViewResult
	{
		add { listeners.Add(value); }
		remove { listeners.Remove(value); }
	}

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
	/// video gives them back. skippable plays the "video" placement, otherwise "rewardedVideo". The
	/// view that plays it is the listening one that holds the buttons.
	/// </summary>
	public void PlayAdvertise(FBWatchingVideoView watchingVideoView, Button[] buttons, bool skippable, string bonusType)
	{
		LogManager.D("PlayAdvertise, bonusType : " + bonusType + ", skippable : " + skippable);
		SetInteractable(buttons, false);
		Action<string> listener = ListenerAbove(buttons);

		if (BuildSettings.platformTypeID == EnumPlatformType.Facebook)
		{
			watchingVideoView.Show(() => OnFinishedAdvertise(EnumPlatformType.Facebook.ToString(), bonusType, listener));
			return;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = (result) =>
		{
			LogManager.D("PlayAdvertise, result : " + result);
			if (result == ShowResult.Finished)
			{
				OnFinishedAdvertise(AD_VIEW_TYPE_UNITY_ADS, bonusType, listener);
			}
			else
			{
				SetInteractable(buttons, true);
			}
		};
		Advertisement.Show(skippable ? "video" : "rewardedVideo", options);
	}

	private void OnFinishedAdvertise(string adViewType, string bonusType, Action<string> listener)
	{
		if (TimeBonusService.instance != null)
		{
			StartCoroutine(TimeBonusService.instance.InsertLogAllAdView(bonusType));
		}

		if (countOfListener > 0 && listeners.Contains(listener))
		{
			listener(adViewType);
		}
	}

	/// <summary>
	/// The listener whose view is the closest above the first button, or null when none is.
	/// </summary>
	private static Action<string> ListenerAbove(Button[] buttons)
	{
		Button button = Array.Find(buttons, b => b != null);
		for (Transform node = button == null ? null : button.transform; node != null; node = node.parent)
		{
			Action<string> listener = listeners.Find(l => l.Target is Component && ((Component)l.Target).transform == node);
			if (listener != null)
			{
				return listener;
			}
		}
		return null;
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
