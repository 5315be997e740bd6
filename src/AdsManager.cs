using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// Plays a video ad for a bonus and reports how it ended.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	public static event Action<string> OnFinishedAdvertiseViewResult;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void InitListener()
	{
		// pending #9
	}

	public void UnInitListener()
	{
		// pending #9
	}

	public void PlayAdvertise(FBWatchingVideoView watchingVideoView, Button[] buttons, string bonusType)
	{
		PlayAdvertise(watchingVideoView, buttons, false, bonusType);
	}

	public void PlayAdvertise(FBWatchingVideoView watchingVideoView, Button[] buttons, bool flag, string bonusType)
	{
		// pending #9
	}
}
