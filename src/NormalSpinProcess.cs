using UnityEngine;
using DG.Tweening;

/// <summary>
/// Spin behaviour for normal strips and any strip type the controller does not map to its own
/// process.
/// </summary>
public class NormalSpinProcess : AbstractSpinProcess
{
	public NormalSpinProcess()
	{
	}

	public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		Initialize(reelController, slotSpinEntity, reelSpinEntity);

		// Set total spinning count.
		if (reelIndex != 1 && slotSpinEntity.ReelStripRateModel.StripType != EnumStripType.BONUS_GAME)
		{
			// Reel index 1 and bonus-game strips skip this setup, so their count and spinning
			// state are left as Initialize set them.
			totalSpinCount = 1;

			// Set spinning state.
			keepGoingSpinning = true;
		}

		reelController.ActiveReelSymbolsContainerList[0].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType).OnStart(()=>{
			this.reelController.CallOnReelSpinBegin();
		}).OnComplete(()=>{
			SpinProcess(this.reelController.ActiveReelSymbolsContainerList[0], this.reelController.ActiveReelSymbolsContainerList[1]);
		});
		reelController.ActiveReelSymbolsContainerList[1].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType);
	}

	protected override void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer)
	{
		// Decrese total spinning count if state is stopping.
		if (!keepGoingSpinning)
		{
			// The count only falls once a stop is requested, so the reel spins without limit until
			// then.
			DecrementTotalSpinCount();
		}

		// Handle interrupted situation.
		if (interrupt && !interrupting && stopSymbolContainerObject != null && stopSymbolContainerObject == removeSymbolsContainer)
		{
			interrupting = true;
			currentStripIndex = 0;
			// Zeroing the count here makes the reel stop on this pass and restarts the strip from
			// its first symbol.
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
				// The first container spawned is the one the reel must land on.
				stopSymbolContainerObject = newSymbolsContainer;
			}

			createdSymbolContainerCount++;
		}
		// If created count grater or equals limited count, then change symbol container object and continue.
		else
		{
			reelController.ResetPositionSymbolsContainer(removeSymbolsContainer);
			newSymbolsContainer = removeSymbolsContainer;	
		}

		// The reel stops only when the count has run out and the landing container is the one
		// entering view.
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
}
