/*
 * Plays a per-reel bomb effect as Unity coroutines: show the bomb, replace it with a short
 * explosion, and play a long explosion that also notifies FreeSpinReelEffectView with this reel's
 * index. Each effect activates its objects, keeps isPlayingAnimation true for its play time, then
 * clears it. Reset runs on every OnEnable and hides all four objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FreeSpinReelBoomEffectView : MonoBehaviour {

    public int reelIndex;

    public GameObject bombParentGameObject;
	public GameObject bombTotGameObject;
	public GameObject bombExplosionGameObject;
	public GameObject longExplosionGameObject;

	/// <summary>
	/// All three effects share this flag, so if two overlap, the first to finish clears it while
	/// the other is still playing.
	/// </summary>
	public bool isPlayingAnimation;

	public float bombTotPlayTime = 3f;
	public float bombExplosionPlayTime = 0.2f;
	public float longExplosionPlayTime = 1f;

	public void OnEnable()
	{
		Reset ();
	}

	public IEnumerator ShowBombEffect()
	{
		isPlayingAnimation = true;

		if (bombParentGameObject != null && !bombParentGameObject.activeSelf)
		{
			bombParentGameObject.SetActive (true);
		}

		if (bombTotGameObject != null && !bombTotGameObject.activeSelf)
		{
			bombTotGameObject.SetActive (true);
		}

		yield return new WaitForSeconds (bombTotPlayTime);

		isPlayingAnimation = false;
	}

	public IEnumerator ShowBombExplosionEffect()
	{
		isPlayingAnimation = true;
		
		if (bombExplosionGameObject != null && !bombExplosionGameObject.activeSelf)
		{
			bombExplosionGameObject.SetActive (true);
		}

		if (bombTotGameObject != null && bombTotGameObject.activeSelf)
		{
			bombTotGameObject.SetActive (false);
		}

		yield return new WaitForSeconds (bombExplosionPlayTime);

		isPlayingAnimation = false;
	}

	public IEnumerator ShowLongBombExplosionEffect()
	{
		isPlayingAnimation = true;

		if (longExplosionGameObject != null && !longExplosionGameObject.activeSelf)
		{
			longExplosionGameObject.SetActive (true);
		}

        // Tells the reel effect controller which reel started its long explosion before the wait
        // begins.
        FreeSpinReelEffectView.instance.CallOnStartLongBoomEffect(reelIndex);

        yield return new WaitForSeconds (longExplosionPlayTime);

		isPlayingAnimation = false;
    }

	/// <summary>
	/// Only hides objects; isPlayingAnimation stays as it is and any running coroutine keeps going.
	/// </summary>
	public void Reset()
	{
		if (bombParentGameObject != null && bombParentGameObject.activeSelf)
		{
			bombParentGameObject.SetActive (false);
		}

		if (bombTotGameObject != null && bombTotGameObject.activeSelf)
		{
			bombTotGameObject.SetActive (false);
		}

		if (bombExplosionGameObject != null && bombExplosionGameObject.activeSelf)
		{
			bombExplosionGameObject.SetActive (false);
		}

		if (longExplosionGameObject != null && longExplosionGameObject.activeSelf)
		{
			longExplosionGameObject.SetActive (false);
		}
	}

	public bool IsPlayingAnimation
	{
		get
		{
			return isPlayingAnimation;
		}
		
		set
		{
			isPlayingAnimation = value;
		}
	}

    /// <summary>
    /// Waits in scaled game time and then runs action; with a null action this is just a delay.
    /// </summary>
    public IEnumerator WaitForAction(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        if (action != null)
            action();
    }
}
