using UnityEngine;
using DG.Tweening;

/// <summary>
/// Spin behaviour for free-spin strips; each reel is stopped a fixed count of container moves after
/// StopSpinReel is called, with no bonus chase.
/// </summary>
public class FreeSpinProcess : AbstractSpinProcess
{
	public FreeSpinProcess()
	{
	}
	
	public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		Initialize(reelController, slotSpinEntity, reelSpinEntity);

		// Set total spinning count.
		totalSpinCount = 1;

		// Set spinning state.
		keepGoingSpinning = true;

		// Both active containers move the same relative distance with the same delay so they
		// scroll as one strip; only the first drives the loop through its completion callback.
		reelController.ActiveReelSymbolsContainerList[0].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType).OnStart(()=>{
			this.reelController.CallOnReelSpinBegin();
		}).OnComplete(()=>{
			// The first container is the one leaving view, so it is passed as the one to recall or
			// reset.
			SpinProcess(this.reelController.ActiveReelSymbolsContainerList[0], this.reelController.ActiveReelSymbolsContainerList[1]);
		});
		reelController.ActiveReelSymbolsContainerList[1].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType);
	}
	
	/// <summary>
	/// Runs once per container move and schedules the next call itself, so the reel keeps spinning
	/// until the stop branch is taken.
	/// </summary>
	protected override void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer)
	{
		// Decrese total spinning count if state is stopping.
		if (!keepGoingSpinning)
		{
			// The count only falls once StopSpinReel has cleared keepGoingSpinning, so a reel
			// spins without limit until told to stop.
			DecrementTotalSpinCount();
		}
		
		// Handle interrupted situation.
		if (interrupt && !interrupting && stopSymbolContainerObject != null && stopSymbolContainerObject == removeSymbolsContainer)
		{
			// Zeroing the count here makes the reel stop on this pass, and resetting the strip
			// index makes the next container start from the strip's first symbol.
			interrupting = true;
			currentStripIndex = 0;
			SetTotalCount(0);
		}
		
		GameObject newSymbolsContainer = null;
		
		// If create count less than limited symbol count, then create it.
		if (limitedSymbolContainerCount != createdSymbolContainerCount)
		{
			// Destroy old symbol container and create new one.
			reelController.RecallSymbolContainerObject(removeSymbolsContainer);
			newSymbolsContainer = reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip ,currentStripIndex, true);

			// Advances by one container's worth of symbols and wraps, e.g. strip length 20, 3
			// symbols per container: index 18 becomes 21 and wraps to 1.
			currentStripIndex += SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount;
			if (currentStripIndex > (reelSpinEntity.ShowReelStrip.Length - 1))
			{
				currentStripIndex = currentStripIndex % reelSpinEntity.ShowReelStrip.Length;
			}

			// Save first reel symbol container reference to stop spinning it.
			if (createdSymbolContainerCount == 0)
			{
				// The first container spawned is the one the reel must land on, so stopping waits
				// until this object comes round again.
				stopSymbolContainerObject = newSymbolsContainer;
			}
			
			createdSymbolContainerCount++;
		}
		// If created count grater or equals limited count, then change symbol container object and continue.
		else
		{
			// Once the spawn limit is reached, containers are reused by moving them back rather
			// than created.
			reelController.ResetPositionSymbolsContainer(removeSymbolsContainer);
			newSymbolsContainer = removeSymbolsContainer;	
		}
		
		// Both conditions are needed: the count must run out and the landing container must be the
		// one entering, otherwise the reel keeps spinning until it comes round.
		if (GetTotalSpinCount() <= 0 && stopSymbolContainerObject == newSymbolsContainer)
		{
			// Move up another symbol container.
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(()=>{
				// If create count less than limited symbol count, then create it.
				if (limitedSymbolContainerCount != createdSymbolContainerCount)
				{
					reelController.RecallSymbolContainerObject(keepGoingSymbolsContainer);
					reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);
				}
				// If created count grater or equals limited count, then change symbol container object and continue.
				else
				{
					reelController.ResetPositionSymbolsContainer(keepGoingSymbolsContainer);
				}
			});
			
			// This tween's completion ends the spin; the partner tween above only tidies the
			// container that leaves view.
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(()=>{
				StopSpinProcess(newSymbolsContainer);
			});
			
			ShowReelStopEffect(newSymbolsContainer);
		}
		else
		{
			// Move up another symbol container.
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, speed, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType).OnComplete(()=>{
				SpinProcess(keepGoingSymbolsContainer, newSymbolsContainer);
			});
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, speed, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType);
	
	    }
	}
	
	/// <summary>
	/// Free spins show no early-stop effect for earlier reels.
	/// </summary>
	public override void CheckStopBeforeReel(int reelIndex) {}


    protected override void StopSpinProcess(GameObject stopReelSymbolsContainer) 
    {
		// Set first so a later StopSpinReel call does nothing.
		stopped = true;

		if (reelController.bonusableReelChasingView != null)
		{
			reelController.bonusableReelChasingView.Hide();
		}	

		if (reelController.reelStopView != null)
		{
			reelController.reelStopView.Hide();
		}
		
		// The landed container's symbols are what the controller reports as the spin result.
		reelController.CallOnSpinningDone(GetActiveSymbols(stopReelSymbolsContainer));
    }
	
	/// <summary>
	/// Requests a stop; the reel keeps moving for a number of extra container moves, e.g. interval
	/// 0.6 over speed 0.1 gives 6 more moves.
	/// </summary>
	public override void StopSpinReel()
	{
		if (LogManager.EnableDebugLog)
			LogManager.D(this, "StopSpinReel() For Free Spin. , Reel index : " + reelIndex);

		// If not stopped and keep going spinning, then set count to stop later.
		if (!stopped && keepGoingSpinning)
		{
			// Initialize total spinning count.
			SetTotalCount((int)(reelSpinEntity.ReelSpinningConfiguration.stopTimeIntervalPerReel / speed));
			
			if (LogManager.EnableDebugLog)
				LogManager.D (this, "Get Total Spin Count : " + GetTotalSpinCount () + " , Reel index : " + reelIndex);
			
			// State will be stopping.
			keepGoingSpinning = false;
		}
	}
}
