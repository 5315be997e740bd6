/*
 * Spins a reel for the boss title sequence with the same two-container pass loop. Containers are
 * filled by SpawnReelSymbolsContainer, which is given a null strip and a strip index that stays at
 * 0.
 */
using UnityEngine;
using DG.Tweening;



public class BossTitleSpinProcess : AbstractSpinProcess 
{
	public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		Initialize(reelController, slotSpinEntity, reelSpinEntity);

		// Every reel waits one reelStartInterval regardless of its index, and no spin-begin event
		// is raised.
		this.reelController.ActiveReelSymbolsContainerList[0].transform.DOLocalMoveY(movingDistance, speed).SetDelay(this.spinningConf.reelStartInterval).SetRelative().SetEase(this.spinningConf.spinningType).OnComplete(()=>{
			SpinProcess(this.reelController.ActiveReelSymbolsContainerList[0], this.reelController.ActiveReelSymbolsContainerList[1]);
		});

		reelController.ActiveReelSymbolsContainerList[1].transform.DOLocalMoveY(movingDistance, speed).SetDelay(this.spinningConf.reelStartInterval).SetRelative().SetEase(this.spinningConf.spinningType);
	}

	protected override void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer)
	{
		DecrementTotalSpinCount();
	
		reelController.RecallSymbolContainerObject(removeSymbolsContainer);
		GameObject newSymbolsContainer = reelController.SpawnReelSymbolsContainer(0, null, currentStripIndex, true);

		// When the count runs out, the reel reports to BossSpinSystemController and schedules no
		// further tween. StopSpinProcess is not called here, so IsStopped stays false.
		if(GetTotalSpinCount() <= 0)
		{
			BossSpinSystemController.instance.BossTitleSpinningDone(reelIndex);
		}
		else
		{
			// 기존거 계속 돌리기
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(this.spinningConf.spinningType).OnComplete(()=>{
				SpinProcess(keepGoingSymbolsContainer, newSymbolsContainer);
			});
			
			// 멈출 애들 스핀
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(this.spinningConf.spinningType);
		}
	}
}
