using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;

/// <summary>
/// The loading screen: its progress bar and the loading image of each scene.
/// </summary>
public class LoadingView : MonoBehaviour
{
	public static LoadingView instance;

	public static event Action<bool> OnShowingLoadingImage;

	public GameObject loadingLayer;
	public Image loadingBar;
	/// <summary>
	/// One image per EnumLoadingSceneType, by its value.
	/// </summary>
	public GameObject[] loadingImages;

	/// <summary>
	/// Seconds the bar takes to fill from empty to full.
	/// </summary>
	public float fillTime = 0.5f;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		loadingBar.fillAmount = 0f;
		loadingLayer.SetActive(true);
	}

	public void Reset()
	{
		foreach (GameObject image in loadingImages)
		{
			if (image != null)
			{
				image.SetActive(false);
			}
		}
		loadingLayer.SetActive(false);

		if (OnShowingLoadingImage != null)
		{
			OnShowingLoadingImage(false);
		}
	}

	/// <summary>
	/// Moves the bar toward the value; the bar never goes back.
	/// </summary>
	public IEnumerator SetLoadingBarValue(float value)
	{
		while (loadingBar.fillAmount < value)
		{
			loadingBar.fillAmount = System.Math.Min(value, loadingBar.fillAmount + Time.deltaTime / fillTime);
			yield return null;
		}
	}

	public void ShowStageLoadingImage(EnumLoadingSceneType loadingSceneType)
	{
		for (int i = 0; i < loadingImages.Length; i++)
		{
			if (loadingImages[i] != null)
			{
				loadingImages[i].SetActive(i == (int)loadingSceneType);
			}
		}
		loadingLayer.SetActive(true);

		if (OnShowingLoadingImage != null)
		{
			OnShowingLoadingImage(true);
		}
	}
}
