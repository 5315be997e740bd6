/*
 * Drives one reel's spin as a chain of DOTween moves over two symbol containers. Subclasses supply
 * the start (SpinReel) and the per-pass step (SpinProcess). Initialize must run first: it resets
 * the per-spin flags and derives the pass distance, the pass count and the start delay from the
 * slot and reel configuration. Each finished pass lowers totalSpinCount, which other calls can
 * raise or reset, and keepGoingSpinning pauses that countdown. When the stop container arrives,
 * StopSpinProcess marks the reel stopped, hides the effect views and hands the landed symbols to
 * the ReelController.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public abstract class AbstractSpinProcess : MonoBehaviour, ISpinProcess
{
	protected ReelController reelController;
	protected int reelIndex;
	protected SlotSpinEntity slotSpinEntity;
	protected ReelSpinEntity reelSpinEntity;
	protected int currentStripIndex;
	protected float reelStartInterval;
	protected float movingDistance;
	/// <summary>
	/// Local Y units per symbol; multiplied by the container's symbol count to get the distance of
	/// one pass.
	/// </summary>
	protected float symbolHeight = 200f;
	/// <summary>
	/// Used as the DOTween duration of one pass in seconds, so a smaller value spins faster.
	/// </summary>
	protected float speed;
	protected int totalSpinCount;
	protected SlotCommonConfiguration commonConf;
	protected ReelSpinningConfiguration spinningConf;
	/// <summary>
	/// While true, SpinProcess skips the decrement, so the reel spins on until CheckStopBeforeReel
	/// or BonusableReelEffect clears it.
	/// </summary>
	protected bool keepGoingSpinning;
	protected bool interrupt;
	protected bool interrupting;
	protected bool stopped;
	protected int createdSymbolContainerCount;
	protected int limitedSymbolContainerCount;
	protected GameObject stopSymbolContainerObject;

	private readonly object lockObj = new object();

	public abstract void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity);

	#region Protected Method
	protected void Initialize(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		// Initialize
		this.reelController = reelController;
		this.reelIndex = this.reelController.reelIndex;
		this.slotSpinEntity = slotSpinEntity;
		this.reelSpinEntity = reelSpinEntity;
		this.commonConf = this.slotSpinEntity.SlotCommonConfiguration;
		this.spinningConf = this.reelSpinEntity.ReelSpinningConfiguration;

		this.currentStripIndex = 0;
		this.keepGoingSpinning = false;
		this.interrupt = false;
		this.interrupting = false;
		this.stopped = false;
		// Negative because containers move down. With 3 symbols per container, one pass is -600
		// units relative to the current position.
		this.movingDistance = -(symbolHeight * commonConf.reelSymbolsContainerSymbolCount);
		this.speed = spinningConf.speed;
		// Number of passes, truncated; reelIndex is treated as 1-based, so later reels run longer.
		// Example: runningTime 2, per-reel interval 0.5, reel 3 and speed 0.25 give (2 + 1) / 0.25
		// = 12.
		this.totalSpinCount = (int)((spinningConf.spinRunningTime + spinningConf.stopTimeIntervalPerReel * (reelIndex - 1)) / speed);
		this.createdSymbolContainerCount = 0;
		// Integer division: a 15-symbol strip in 3-symbol containers allows 5 spawned containers,
		// after which containers are only recycled.
		this.limitedSymbolContainerCount = reelSpinEntity.ShowReelStrip.Length / commonConf.reelSymbolsContainerSymbolCount;
		this.stopSymbolContainerObject = null;

		// Reel 1 starts at once; each later reel waits one more interval.
		this.reelStartInterval = spinningConf.reelStartInterval * (this.reelIndex - 1);
	}

	protected abstract void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer);

	protected virtual void StopSpinProcess(GameObject stopReelSymbolsContainer)
	{
		stopped = true;
		if (reelController.bonusableReelChasingView != null)
			reelController.bonusableReelChasingView.Hide();
		if (reelController.highReelChasingView != null)
			reelController.highReelChasingView.Hide();

		// The stop view stays up for 3 seconds after the reel stops.
		StartCoroutine(WaitForAction(3f, () => {
			if (reelController.reelStopView != null)
				reelController.reelStopView.Hide();
		}));

		reelController.CallOnSpinningDone(GetActiveSymbols(stopReelSymbolsContainer));
	}
	#endregion

	public virtual void CheckStopBeforeReel(int reelIndex)
	{
		// Acts only for the reel right after the one that stopped, and only while that reel is
		// held by keepGoingSpinning. The countdown then resumes with one per-reel stop interval's
		// worth of passes.
		if(SlotController.instance.CurrentSlotState == SlotState.SPINNING  &&  this.reelIndex - 1 == reelIndex  &&  this.keepGoingSpinning) 
		{
			this.keepGoingSpinning = false;
			SetTotalCount((int)(reelSpinEntity.ReelSpinningConfiguration.stopTimeIntervalPerReel / speed));
		}
	}

	public virtual void BonusableReelEffect(int reelIndex)
	{
		if(!stopped  &&  !interrupting) 
		{
			// The named reel gets extra passes, and every other reel that is still running is held
			// by keepGoingSpinning.
			if(reelIndex == this.reelIndex)
			{
				BonusableEffectConfiguration bonusableConf = reelSpinEntity.BonusableConfiguration;
				this.speed = bonusableConf.speed;
				// Speed is replaced first, so the extra passes are counted at the bonus speed and
				// added to those still left.
				SetTotalCount((int)(bonusableConf.spinTime / speed) + GetTotalSpinCount());

				if(reelController.bonusableReelChasingView) {
					reelController.bonusableReelChasingView.Show(this.reelIndex, EnumStripType.NONE);
				}
				this.keepGoingSpinning = false;
			}
			else
				keepGoingSpinning = true;
		}
	}

	protected virtual void ShowReelStopEffect(GameObject stopSymbolsContainer)
	{
		if (reelController.reelStopView != null)
			reelController.reelStopView.Show(reelIndex, EnumStripType.NONE);

		reelController.CallOnReelStopEffect(GetActiveSymbols(stopSymbolsContainer));
	}

	#region Public Method
	public void SpinInterrupt()
	{
		// Only a request; SpinProcess acts on it when the stop container next scrolls off.
		interrupt = true;
	}

	public List<GameObject> GetActiveSymbols()
	{
		return GetActiveSymbols(stopSymbolContainerObject);
	}

	public List<GameObject> GetActiveSymbols(GameObject symbolsContainer)
	{
		if(symbolsContainer != null)
		{
			ReelSymbolsContainerController controller = symbolsContainer.GetComponent<ReelSymbolsContainerController>();
			if(controller != null)
				return controller.GetActiveSymbols();
		}
		
		// Null when no container is given or the container has no ReelSymbolsContainerController.
		return null;
	}

	public bool IsStopped()
	{
		return stopped;
	}

	public virtual void StopSpinReel() { }
	#endregion

	#region Thread Apply Method

	/// <summary>
	/// These helpers serialize reads and writes of totalSpinCount on lockObj.
	/// </summary>
	protected void DecrementTotalSpinCount()
	{
		lock(lockObj) {
			totalSpinCount--;
		}
	}

	protected void SetTotalCount(int totalCount)
	{
		lock(lockObj) {
			totalSpinCount = totalCount;
		}
	}

	protected int GetTotalSpinCount()
	{
		lock(lockObj) {
			return totalSpinCount;
		}
	}
	#endregion

	public IEnumerator WaitForAction(float waitTime, Action action)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(action != null)
			action();
	}
}
