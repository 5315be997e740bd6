/*
 * Spins a reel during a boss spin, using BossSpinSystemController's list of boss reels to retime
 * it. It loops two symbol containers that swap roles on each pass. SpinReel starts both containers
 * together after one start delay, and only the first tween's completion enters SpinProcess. Each
 * SpinProcess call recycles or spawns the container that just scrolled off. It then either plays
 * the stopping tween, when the countdown has run out and the stop container is next, or schedules
 * another pass that calls SpinProcess again with the containers swapped.
 */
using UnityEngine;
using DG.Tweening;



public class BossSpinProcess : AbstractSpinProcess 
{
	public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		Initialize(reelController, slotSpinEntity, reelSpinEntity);

		if(BossSpinSystemController.instance.BossReelIndices.Contains(reelIndex))
		{
			// Boss reels all wait one start interval and run for one extra stop interval, whatever
			// their index.
			this.reelStartInterval = spinningConf.reelStartInterval * 1f;
			this.totalSpinCount = (int)((spinningConf.spinRunningTime + spinningConf.stopTimeIntervalPerReel) / speed);
		}
		else
		{
			// Other reels get a pass duration 1.5 times shorter, and the count is taken after that
			// change: speed 1.5 becomes 1.0, so runningTime 3 gives 3 passes.
			this.speed = this.speed / 1.5f;
			this.totalSpinCount = (int)(spinningConf.spinRunningTime / speed);
		}

		// The last reel's delay is overridden to two intervals, whichever branch ran above.
		if(reelIndex == slotSpinEntity.SlotCommonConfiguration.numberOfReels)
			reelStartInterval = spinningConf.reelStartInterval * 2;

		// Only this tween reports the spin start and drives the loop; the second container moves
		// in step with it.
		reelController.ActiveReelSymbolsContainerList[0].transform.DOLocalMoveY(movingDistance, speed).SetDelay(reelStartInterval).SetRelative().SetEase(spinningConf.spinningType).OnStart(()=>{
			reelController.CallOnReelSpinBegin();
		}).OnComplete(()=>{
			SpinProcess(this.reelController.ActiveReelSymbolsContainerList[0], this.reelController.ActiveReelSymbolsContainerList[1]);
		});

		reelController.ActiveReelSymbolsContainerList[1].transform.DOLocalMoveY(movingDistance, speed).SetDelay(reelStartInterval).SetRelative().SetEase(spinningConf.spinningType);
	}

	protected override void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer)
	{
		if(!keepGoingSpinning)
			DecrementTotalSpinCount();
	
		// An interrupt takes effect only once the stop container is the one that just scrolled
		// off. Zeroing the count then lets the stop branch below run.
		if(interrupt  &&  !interrupting  &&  stopSymbolContainerObject != null  &&  stopSymbolContainerObject == removeSymbolsContainer)
		{
			interrupting = true;
			currentStripIndex = 0;
			SetTotalCount(0);
		}

		GameObject newSymbolsContainer = null;
		
		// Until every strip slice has a container, the container that scrolled off is recalled and
		// a new one is spawned from the strip at currentStripIndex. After that, containers are
		// only moved back and reused.
		if(limitedSymbolContainerCount != createdSymbolContainerCount)
		{
			reelController.RecallSymbolContainerObject(removeSymbolsContainer);
			newSymbolsContainer = reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);
			currentStripIndex += SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount;
			// Wraps the index: with a 15-symbol strip and 3 symbols per container it goes 0, 3, 6,
			// 9, 12, then 15 becomes 0.
			if(currentStripIndex > reelSpinEntity.ShowReelStrip.Length - 1)
				currentStripIndex = currentStripIndex % reelSpinEntity.ShowReelStrip.Length;

			// The first container spawned is the one the reel must stop on.
			if(createdSymbolContainerCount == 0)
				stopSymbolContainerObject = newSymbolsContainer;
			createdSymbolContainerCount++;
		}
		else
		{
			reelController.ResetPositionSymbolsContainer(removeSymbolsContainer);
			newSymbolsContainer = removeSymbolsContainer;
		}

		// Stopping needs both an exhausted count and the stop container in the incoming slot, so
		// the reel can run extra passes past zero.
		if(GetTotalSpinCount() <= 0 && stopSymbolContainerObject == newSymbolsContainer)
		{
			// Both containers make one last move using the stopping time and ease.
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(()=>{
				// symbol 채우기
				if(limitedSymbolContainerCount != createdSymbolContainerCount)
				{
					reelController.RecallSymbolContainerObject(keepGoingSymbolsContainer);
					reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);
				}
				else
				{
					reelController.ResetPositionSymbolsContainer(keepGoingSymbolsContainer);
				}
			});

			// 멈출 애들 Stop 연출
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(()=>{
				StopSpinProcess(newSymbolsContainer);
			});

			// The stop effect starts together with the stopping tween, not after it.
			ShowReelStopEffect(newSymbolsContainer);
		}
		else
		{
			// 기존거 계속 돌리기
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType).OnComplete(()=>{
				// The roles swap: the container that kept going becomes the one removed on the
				// next call.
				SpinProcess(keepGoingSymbolsContainer, newSymbolsContainer);
			});

			// 멈출 애들 스핀
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType);
		}
	}
}
