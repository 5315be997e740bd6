/*
 * Plays one of three win celebrations, each shown by its own game object for a play time that is
 * shorter during auto spin. The three public effect methods only return PlayWinEffect's coroutine,
 * so it does nothing until the caller runs it. A counter of started effects lets a newer effect
 * replace an older one: the older run stops waiting, and only the newest run hides the effects.
 * EffectOff hides all three objects and reports the stop once for each effect that was playing.
 */
using UnityEngine;
using UnityEngine.UI;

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

	public GameObject winEffectGameObject;
	public GameObject bigWinEffectGameObject;
	public GameObject ultraWinEffectGameObject;
	public Text winCoinsText;

	private EFFECT_TYPE currentEffectType;
	private bool playingAnimation;
	/// <summary>
	/// Counts the effects started; each run of PlayWinEffect keeps its own number so it can tell
	/// whether it is still the newest.
	/// </summary>
	private int effectCount;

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
		return PlayWinEffect(EFFECT_TYPE.WIN, winEffectGameObject, isAutoSpin ? winEffectPlayTimeAtAutoSpin : winEffectPlayTime, totalWinCoins);
	}

	public IEnumerator OnBigWinEffect(bool isAutoSpin, long totalWinCoins)
	{
		return PlayWinEffect(EFFECT_TYPE.BIG_WIN, bigWinEffectGameObject, isAutoSpin ? bigWinEffectPlayTimeAtAutoSpin : bigWinEffectPlayTime, totalWinCoins);
	}

	public IEnumerator OnUltraWinEffect(bool isAutoSpin, long totalWinCoins)
	{
		return PlayWinEffect(EFFECT_TYPE.ULTRA_WIN, ultraWinEffectGameObject, isAutoSpin ? ultraWinEffectPlayTimeAtAutoSpin : ultraWinEffectPlayTime, totalWinCoins);
	}

	/// <summary>
	/// Shows the win and rolls the balance up to the credited coins for the play time, unless the
	/// effect is turned off or a newer one starts first.
	/// </summary>
	private IEnumerator PlayWinEffect(EFFECT_TYPE effectType, GameObject effectGameObject, float playTime, long totalWinCoins)
	{
		// Ends any effect still showing, and reports its stop with the old type before
		// currentEffectType is overwritten.
		EffectOff();
		int effectNumber = ++effectCount;
		currentEffectType = effectType;
		playingAnimation = true;
		effectGameObject.SetActive(true);
		winCoinsText.text = "$ " + FormatUtils.GetNumberMK(totalWinCoins);
		if (OnStartWinEffect != null)
		{
			OnStartWinEffect(effectType);
		}
		BalanceController.instance.SetBindingPointBalance();

		float time = 0f;
		// Stops waiting when a newer effect starts, when EffectOff clears playingAnimation, or
		// after playTime; a plain win during auto spin waits about 1 second.
		while (effectNumber == effectCount && playingAnimation && time < playTime)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// A replaced run leaves the newer effect showing.
		if (effectNumber == effectCount)
		{
			EffectOff();
		}
	}

	public void EffectOff()
	{
		winEffectGameObject.SetActive(false);
		bigWinEffectGameObject.SetActive(false);
		ultraWinEffectGameObject.SetActive(false);
		// Only a playing effect raises OnStopWinEffect, so calling EffectOff twice reports the
		// stop once.
		if (playingAnimation)
		{
			playingAnimation = false;
			if (OnStopWinEffect != null)
			{
				OnStopWinEffect(currentEffectType);
			}
		}
	}
}
