/*
 * Runs an ordinary spin: it starts the calculation and every reel, then shows the stop button
 * after half a second. Each reel's done callback is recorded while the slot is SPINNING, bonus
 * symbols are tracked, and bonus effects fire once enough have appeared. When all reels are in, it
 * waits for the calculated result, passes it to SlotController and signals the spin stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalSpinSystemController : AbstractSpinSystemController<NormalSpinSystemController> {
	public override void Awake () {
		base.Awake();
		spinSystemType = EnumSpinSystemType.NORMAL;
	}
	
	/// <summary>
	/// Spin을 시작시키는 메소드.
	/// </summary>
	/// <param name="slotSpinEntity">스핀 정보.</param>
	public override IEnumerator StartSpinProcess(SlotSpinEntity slotSpinEntity) {
		yield return null;
		LogManager.D("NormalSpinSystemController StartSpinProcess");
		this.slotSpinEntity = slotSpinEntity;
		StartCoroutine(SlotSpinCalculator.instance.CoroutineCalculate(slotSpinEntity));
		
		for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++) {
			ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities[i];
			SlotController.instance.ReelEntities[i].SpinReel(slotSpinEntity, reelSpinEntity);
		}
		
		// The stop button appears only after 0.5 seconds of spinning.
		yield return new WaitForSeconds(0.5f);
		StageButtonView.instance.ShowStopButton();
	}

	/// <summary>
	/// 모든 슬롯머신의 스핀이 끝났을 때 콜백 메소드.
	/// </summary>
	/// <param name="reelIndex">Reel index.</param>
	/// <param name="activeSymbols">Active symbols.</param>
	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols) {
		// Callbacks that arrive outside the SPINNING state are ignored.
		if (slotSpinEntity != null && SlotController.instance.CurrentSlotState == SlotState.SPINNING) {
			LogManager.D(this, "Reel Index : " + reelIndex);

			if (dictReelSpinningDone.ContainsKey(reelIndex) == false) {
				dictReelSpinningDone.Add(reelIndex, activeSymbols);
			}

			// 보너스 심볼이 있는지 체크.
			for (int i = 0; i < activeSymbols.Count; i++) {
				if (activeSymbols[i].GetComponent<SymbolEntity>().isBonus == true) {
					LogManager.D("Has Bonus Symbol. reel Index is " + reelIndex);
					// The reel index is added once per bonus symbol, so a reel showing two bonus
					// symbols counts twice toward launchMinSymbolCount.
					hasBonusSymbolReelIndexList.Add(reelIndex);
				}
			}

			CheckOnBonusSymbolAndShowAnimation(reelIndex, activeSymbols);

			// 처음에만 보너스 심볼이 있기 때문에, 처음에만 보여준다.
			if (keepGoingBonusSymbolEffect == true) {     
				if (OnShowBonusSymbolAnimation != null) {
					OnShowBonusSymbolAnimation();
				}
			}

			if (hasBonusSymbolReelIndexList.Count >= SlotController.instance.bonusableConfiguration.launchMinSymbolCount) {
				// Once the threshold is reached, every later reel callback also raises the effect,
				// passing reelIndex + 1. For example, reaching the threshold on reel 3 passes 4.
				SlotController.instance.CallOnBonusableEffect(reelIndex + 1);
			}
			
			// 모든 Reel의 스핀이 끝났을 때 Result를 보여준다.
			if (dictReelSpinningDone.Count == SlotController.instance.commonConfiguration.numberOfReels) {
				StartCoroutine(ShowResult());
			}
		}
	}

	protected override IEnumerator ShowResult() {
		// The calculation runs in its own coroutine, so this waits one frame at a time until the
		// result exists.
		while (slotSpinResultEntity == null) {
			yield return true;
		}

		StartCoroutine(SlotController.instance.ShowSpinResult(slotSpinResultEntity, dictReelSpinningDone));
		SlotController.instance.CallOnSpinStop();
	}

	public static event Action OnShowBonusSymbolAnimation;
}
