using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// The celebration of a win, a big win or an ultra win.
/// </summary>
public class SlotWinEffectController : MonoBehaviour
{
	public enum EFFECT_TYPE
	{
		WIN,
		BIG_WIN,
		ULTRA_WIN
	}

	public static SlotWinEffectController instance;

	public static event Action<EFFECT_TYPE> OnStartWinEffect;
	public static event Action<EFFECT_TYPE> OnStopWinEffect;

	public float winEffectPlayTime = 2f;
	public float winEffectPlayTimeAtAutoSpin = 1f;
	public float bigWinEffectPlayTime = 4f;
	public float bigWinEffectPlayTimeAtAutoSpin = 2f;
	public float ultraWinEffectPlayTime = 6f;
	public float ultraWinEffectPlayTimeAtAutoSpin = 3f;

	private EFFECT_TYPE currentEffectType;
	private bool playingAnimation;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public EFFECT_TYPE CurrentEffectType
	{
		get { return currentEffectType; }
	}

	public bool PlayingAnimation
	{
		get { return playingAnimation; }
	}

	public IEnumerator OnWinEffect(bool isAutoSpin, long totalWinCoins)
	{
		// pending #6
		yield break;
	}

	public IEnumerator OnBigWinEffect(bool isAutoSpin, long totalWinCoins)
	{
		// pending #6
		yield break;
	}

	public IEnumerator OnUltraWinEffect(bool isAutoSpin, long totalWinCoins)
	{
		// pending #6
		yield break;
	}

	public void EffectOff()
	{
		// pending #6
	}
}
