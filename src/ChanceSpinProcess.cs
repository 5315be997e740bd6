/*
 * Spins a reel during a chance spin with the same two-container pass loop as the boss reels, and
 * adds bonus-aware effects driven by ChanceSpinSystemController.SpinAgain. Every reel except reel
 * 1 starts held by keepGoingSpinning with a count of 1, so only reel 1 counts down at first.
 * CheckStopBeforeReel or BonusableReelEffect later releases or extends the other reels. The bonus
 * override shows the strip type in the chasing view during a spin-again, and the stop effect shows
 * it when a bonus symbol lands.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;



public class ChanceSpinProcess : AbstractSpinProcess 
{
	public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		Initialize(reelController, slotSpinEntity, reelSpinEntity);

		// The count of 1 is frozen while the reel is held; CheckStopBeforeReel replaces it and
		// BonusableReelEffect adds to it.
		if(reelIndex != 1) {
			totalSpinCount = 1;
			keepGoingSpinning = true;
		}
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
		
		// The interrupt waits until the stop container has just scrolled off, then zeroes the
		// count so the stop branch can run.
		if(interrupt  &&  !interrupting  &&  stopSymbolContainerObject != null  &&  stopSymbolContainerObject == removeSymbolsContainer)
		{
			interrupting = true;
			currentStripIndex = 0;
			SetTotalCount(0);
		}
		
		GameObject newSymbolsContainer = null;
		
		// Spawns fresh containers from the strip until the strip is covered, then only recycles
		// the one that scrolled off.
		if(limitedSymbolContainerCount != createdSymbolContainerCount)
		{
			reelController.RecallSymbolContainerObject(removeSymbolsContainer);
			newSymbolsContainer = reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);
			currentStripIndex += SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount;
			// Wraps past the strip end, for example 12 + 3 on a 15-symbol strip gives 0.
			if(currentStripIndex > reelSpinEntity.ShowReelStrip.Length - 1)
				currentStripIndex = currentStripIndex % reelSpinEntity.ShowReelStrip.Length;

			if(createdSymbolContainerCount == 0)
				stopSymbolContainerObject = newSymbolsContainer;
			createdSymbolContainerCount++;
		}
		else
		{
			reelController.ResetPositionSymbolsContainer(removeSymbolsContainer);
			newSymbolsContainer = removeSymbolsContainer;
		}

		// Stops only when the count is exhausted and the stop container is the incoming one;
		// otherwise another pass runs.
		if(GetTotalSpinCount() <= 0 && stopSymbolContainerObject == newSymbolsContainer)
		{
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

			// This is the bonus-aware override below, started together with the stopping tween.
			ShowReelStopEffect(newSymbolsContainer);
		}
		else
		{
			// 기존거 계속 돌리기
			keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType).OnComplete(()=>{
				// Swapped roles: the container that kept going is removed on the next call.
				SpinProcess(keepGoingSymbolsContainer, newSymbolsContainer);
			});
			
			// 멈출 애들 스핀
			newSymbolsContainer.transform.DOLocalMoveY(movingDistance, this.speed).SetRelative().SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType);
		}
	}

	public override void BonusableReelEffect(int reelIndex)
	{
		if(!stopped  &&  !interrupting) 
		{
			if(reelIndex == this.reelIndex)
			{
				BonusableEffectConfiguration bonusableConf = reelSpinEntity.BonusableConfiguration;
				this.speed = bonusableConf.speed;
				SetTotalCount((int)(bonusableConf.spinTime / speed) + GetTotalSpinCount());

				// During a spin-again the chasing view gets the current strip type, otherwise
				// NONE; the speed and count change matches the base method.
				if(ChanceSpinSystemController.instance.SpinAgain) {
					if(reelController.bonusableReelChasingView) {
						reelController.bonusableReelChasingView.Show(this.reelIndex, slotSpinEntity.ReelStripRateModel.StripType);
					}
				}
				else if(reelController.bonusableReelChasingView)
					reelController.bonusableReelChasingView.Show(this.reelIndex, EnumStripType.NONE);
				
				this.keepGoingSpinning = false;
			}
			else
				keepGoingSpinning = true;
		}
	}

	protected override void ShowReelStopEffect(GameObject stopSymbolsContainer)
	{
		bool haveBonus = false;

		List<GameObject> symbols = GetActiveSymbols(stopSymbolsContainer);
		// Bonus symbols are only looked for during a spin-again, so otherwise the stop view shows
		// NONE.
		if(ChanceSpinSystemController.instance.SpinAgain)
		{
			for(int i = 0; i < symbols.Count; i++)
			{
				// Each symbol is expected to carry a SymbolEntity; a single bonus symbol is
				// enough.
				if(symbols[i].GetComponent<SymbolEntity>().isBonus)
					haveBonus = true;
			}
		}

		if(haveBonus)
		{
			if (reelController.reelStopView != null)
				reelController.reelStopView.Show(reelIndex, slotSpinEntity.ReelStripRateModel.StripType);
		}
		else
		{
			if (reelController.reelStopView != null)
				reelController.reelStopView.Show(reelIndex, EnumStripType.NONE);
		}

		reelController.CallOnReelStopEffect(GetActiveSymbols(stopSymbolsContainer));
	}

}
