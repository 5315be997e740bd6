using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// The loading screen: its progress bar and the loading image of each scene.
/// </summary>
public class LoadingView : MonoBehaviour
{
	public static LoadingView instance;

	public static event Action<bool> OnShowingLoadingImage;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		// pending #5
	}

	public void Reset()
	{
		// pending #5
	}

	public IEnumerator SetLoadingBarValue(float value)
	{
		// pending #5
		yield break;
	}

	public void ShowStageLoadingImage(EnumLoadingSceneType loadingSceneType)
	{
		// pending #5
	}
}
