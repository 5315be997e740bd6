/*
 * Holds two serializable groups of reel animation settings. BonusableEffectConfiguration sets the
 * bonusable effect's spin time, speed, symbol counts and reel indices. ReelSpinningConfiguration
 * holds, for one strip type, the start interval, running and stopping times, speed and DOTween
 * ease curves.
 */
using System;

using UnityEngine;

using DG.Tweening;

[System.Serializable]
public class BonusableEffectConfiguration
{
	public float spinTime = 2.0f;
	public float speed = 0.12f;
	public int launchMinSymbolCount = 2;
	public int matchSymbolCount = 3;

    public int[] reelIndices = {4};
}

[System.Serializable]
public class ReelSpinningConfiguration
{
	public EnumStripType stripType;
	public float reelStartInterval = 0.04f;
	public float spinRunningTime = 3.0f;
	public float stopTimeIntervalPerReel = 0.5f;
	public float speed = 0.25f;
	public float stoppingTime = 1.0f;
    public Ease spinningType = Ease.Linear;
    public Ease stoppingType = Ease.OutElastic;

	public override string ToString ()
	{
		// Prints every field in declaration order, for logging a configuration.
		return string.Format ("[ReelSpinningConfiguration: stripType={0}, reelStartInterval={1}, spinRunningTime={2}, stopTimeIntervalPerReel={3}, speed={4}, stoppingTime={5}, spinningType={6}, stoppingType={7}]", stripType, reelStartInterval, spinRunningTime, stopTimeIntervalPerReel, speed, stoppingTime, spinningType, stoppingType);
	}
}
