using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// The view shown while a video plays on Facebook.
/// </summary>
public class FBWatchingVideoView : MonoBehaviour
{
	public float playTime = 15f;

	/// <summary>
	/// Shows the view for the video's play time, then hides it and calls onFinished.
	/// </summary>
	public void Show(Action onFinished)
	{
		gameObject.SetActive(true);
		StartCoroutine(PlayVideo(onFinished));
	}

	private IEnumerator PlayVideo(Action onFinished)
	{
		yield return new WaitForSeconds(playTime);

		gameObject.SetActive(false);
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
