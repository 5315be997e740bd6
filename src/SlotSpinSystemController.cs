/*
 * Owns the spin-system components and routes each spin to one of them. Initialize adds the normal,
 * chance and boss controllers if they are missing, plus one stage-specific controller for stages
 * 1, 2 and 3. StartSpinProcess then picks a controller from the spin's strip type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotSpinSystemController : ZFSingletonMonoBehaviour<SlotSpinSystemController> {
	public override IEnumerator Initialize() {
		yield return null;
		// NormalSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
		if (!GetComponent<NormalSpinSystemController>()) {
			this.gameObject.AddComponent<NormalSpinSystemController>();
		}
		
		// ChanceSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
		if (!GetComponent<ChanceSpinSystemController>()) {
			this.gameObject.AddComponent<ChanceSpinSystemController>();
		}
		
		// BossSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
		if (!GetComponent<BossSpinSystemController>()) {
			this.gameObject.AddComponent<BossSpinSystemController>();
		}
		
		// Stages other than 1, 2 or 3 get no stage-specific controller.
		if (SlotController.instance.commonConfiguration.stageNumber == 1) {
			// BonusGameSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
			if (!GetComponent<BonusGameSpinSystemController>()) {
				this.gameObject.AddComponent<BonusGameSpinSystemController>();
			}
		} else if (SlotController.instance.commonConfiguration.stageNumber == 2) {
			// FreeSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
			if (!GetComponent<FreeSpinSystemController>()) {
				this.gameObject.AddComponent<FreeSpinSystemController>();
			}
		} else if (SlotController.instance.commonConfiguration.stageNumber == 3) {
			// MultiplyWildBonusGameSpinSystemController가 컴포넌트 참조가 되어 있는지 확인한다.
			if (!GetComponent<MultiplyWildBonusGameSpinSystemController>()) {
				this.gameObject.AddComponent<MultiplyWildBonusGameSpinSystemController>();
			}
		}
	}
	
	public void StartSpinProcess(SlotSpinEntity slotSpinEntity) {
		// Without a rate model, no spin process is started at all.
		if (slotSpinEntity.ReelStripRateModel != null) {
			ReelStripRateModel reelStripRateModel = slotSpinEntity.ReelStripRateModel;
			// Checks run in this order and the first match wins. Any strip type that matches none
			// of them falls through to the normal controller.
			if (StripTypeHelper.IsChanceStrip(reelStripRateModel.StripType) == true) {
				StartCoroutine(ChanceSpinSystemController.instance.StartSpinProcess(slotSpinEntity));
			} else if (StripTypeHelper.IsBossStrip(reelStripRateModel.StripType) == true) {
				StartCoroutine(BossSpinSystemController.instance.StartSpinProcess(slotSpinEntity));
			} else if (StripTypeHelper.IsFreeSpinStrip(reelStripRateModel.StripType) == true) {
				StartCoroutine(FreeSpinSystemController.instance.StartSpinProcess(slotSpinEntity));
			} else if (StripTypeHelper.IsMultiplyWildStrip(reelStripRateModel.StripType) == true) {
				StartCoroutine(MultiplyWildBonusGameSpinSystemController.instance.StartSpinProcess(slotSpinEntity));
			} else {
				StartCoroutine(NormalSpinSystemController.instance.StartSpinProcess(slotSpinEntity));
			}
		}
	}
}
