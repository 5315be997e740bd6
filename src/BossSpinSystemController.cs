/*
 * Runs the boss mode across a series of spins tracked by CurrentKeepCount and RandomKeepCount on
 * the rate model. On the first boss spin, when CurrentKeepCount is 1, it swaps in a BOSS_TITLE
 * rate model, spins every reel with the title configuration and plays the boss title without
 * starting a calculation. BossTitleSpinningDone counts the title reel stops, and once all have
 * stopped, ShowBossAnimation reworks the boss reels and returns the slot to READY. On later spins
 * it starts the calculation and spins every reel. Reel stops are recorded and the boss reels are
 * scanned for boss symbols. When all reels are in, ShowResult plays the attack and wild effect if
 * needed, adds the win to the running total and hands off to SlotController.ShowSpinResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossSpinSystemController : AbstractSpinSystemController<BossSpinSystemController>
{
	public static event System.Action OnEndedBossSystem;
	public BossSystemResultView bossSystemResultView;
	/// <summary>
	/// These are compared with ReelController.reelIndex. Only these reels get the boss symbol
	/// container and are scanned for boss symbols.
	/// </summary>
	private List<int> bossReelIndices = new List<int>() {2, 3, 4};
	/// <summary>
	/// Counts title-spin reel stops and is reset at the start of each StartSpinProcess.
	/// </summary>
	private int reelStopCount = 0;
	private bool hasBossSymbol = false;
	/// <summary>
	/// Running win across the whole boss series. It is reset only on the first boss spin and added
	/// to after each result.
	/// </summary>
	private long totalWinCoins = 0;
	
	public override void Awake ()
	{
		base.Awake ();
		if(bossSystemResultView == null) {
			bossSystemResultView = CommonUtils<BossSystemResultView>.FindOneFromAllObject ();
		}
		spinSystemType = EnumSpinSystemType.BOSS;
	}
	
	public override IEnumerator StartSpinProcess (SlotSpinEntity slotSpinEntity)
	{
		yield return null;
		LogManager.D ("BossSpinSystemController StartSpinProcess");
		/// 보스게임 들어가기 전 stage 정보 (StripType) 등..이 들어간게 반환 되는데, 그 스테이지의 정보를 보스 스핀에 넘겨줌
		this.slotSpinEntity = slotSpinEntity;
		reelStopCount = 0;
		hasBossSymbol = false;
		// 보스 시스템 전체를 한번만 실행하기 위해 체크함
		ReelStripRateModel rateModel = this.slotSpinEntity.ReelStripRateModel;
		// For a missing rate model or a non-boss strip, the coroutine ends after one frame without
		// spinning anything.
		if (rateModel != null) {
			if (StripTypeHelper.IsBossStrip (rateModel.StripType)) {
				if (CheckFirstBossGame ()) {
					totalWinCoins = 0;
					// The title spin only presents the boss, so no calculation is started for it.
					ReelStripRateModel reelStripRateModel = new ReelStripRateModel (EnumStripType.BOSS_TITLE, 0, 0, 0, 0, 0);
					this.slotSpinEntity.ReelStripRateModel = reelStripRateModel;
					StageButtonView.instance.InitializeButtons (EnumStripType.BOSS);
					StageButtonView.instance.DisablePushButton ();
					/// 전체 reelControlelr를 하나씩 순회하면서
					for (int k = 0; k < SlotController.instance.ReelEntities.Count; k++) {
						ReelController reelController = SlotController.instance.ReelEntities [k];
						ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [k];
						reelSpinEntity.ReelSpinningConfiguration = SlotController.instance.GetReelSpinningConfiguration (EnumStripType.BOSS_TITLE);
						reelController.SpinReel (slotSpinEntity, reelSpinEntity);
					}
					
					// Waits one second, then shakes the reels and waits for the title sequence to
					// finish.
					yield return new WaitForSeconds (1.0f);
					BossSystemView.instance.ShakeReelTotalGameObject ();
					yield return StartCoroutine (BossSystemView.instance.ShowBossTitle ());
				} else {
					OwnCharacterView.instance.ShowCharacterReady (EnumStripType.BOSS);
					// The calculation runs alongside the reel spin, and its result arrives later
					// through HandleCompletedCalculate.
					StartCoroutine (SlotSpinCalculator.instance.CoroutineCalculate (slotSpinEntity));
					for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++) {
						ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [i];
						SlotController.instance.ReelEntities [i].SpinReel (slotSpinEntity, reelSpinEntity);
					}
				}
			}
		}
	}

	public IEnumerator ShowBossAnimation ()
	{
		for(int i = 0; i < SlotController.instance.ReelEntities.Count; i++) {
			ReelController reelController = SlotController.instance.ReelEntities [i];
			ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [i];
			if (bossReelIndices.Contains (reelController.reelIndex)) {
				reelController.ChangeSymbolsContainerForBossSystem (reelSpinEntity, 0);
			}
		}
		// Waits for the boss animation to finish before showing the frame, resetting the buttons
		// and making the slot READY.
		yield return StartCoroutine (BossSystemView.instance.ShowBossAnimation ());
		BossSystemView.instance.ShowBossFrame ();
		TotalWinView.instance.Show ();
		StageButtonView.instance.InitializeButtons (EnumStripType.BOSS);
		SlotController.instance.SetSlotState (SlotState.READY, null);
	}

	public List<int> BossReelIndices {
		get {
			return bossReelIndices;
		}
		set {
			bossReelIndices = value;
		}
	}

	public long TotalWinCoins {
		get {
			return totalWinCoins;
		}
		set {
			totalWinCoins = value;
		}
	}

	public bool CheckLastBossGameAndShowResult ()
	{
		// 현재 보스게임이 마지막인지 확인
		if (CheckLastBossGame ()) {
			// Shows the total accumulated over all boss spins, not just the last win.
			bossSystemResultView.ShowBossSystemResult (totalWinCoins, slotSpinEntity.ReelStripRateModel);
			return true;
		}
		return false;
	}

	public bool CheckLastBossGame ()
	{
		// 현재 보스게임이 마지막인지 확인
		if (slotSpinEntity != null && slotSpinEntity.ReelStripRateModel.RandomKeepCount == slotSpinEntity.ReelStripRateModel.CurrentKeepCount) {
			return true;
		}
		return false;
	}
	
	public bool CheckFirstBossGame ()
	{
		if (slotSpinEntity != null && slotSpinEntity.ReelStripRateModel.CurrentKeepCount == 1) {
			return true;
		}
		return false;
	}
	
	public void BossTitleSpinningDone (int reelIndex)
	{
		reelStopCount++;
		// Uses equality, so ShowBossAnimation starts exactly once, when the count reaches
		// numberOfReels.
		if (reelStopCount == SlotController.instance.commonConfiguration.numberOfReels) {
			StartCoroutine (BossSpinSystemController.instance.ShowBossAnimation ());
		}
	}

	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols)
	{
		// ReelController.ReelRules.cs - StopReel에서 상태 변경 시 Event : OnSpinningDone를 여기서 받아옴. 진행되는 ActiveSymbols 리스트(활성화 된 심볼 리스트)를 가져와 ReelSpinningDone에서 현재 릴에 있는 심볼 List를 비교하여 중복이 없으면 추가. Dictionary로 관리함
		if(slotSpinEntity != null && StripTypeHelper.IsBossStrip(slotSpinEntity.ReelStripRateModel.StripType) ) {
			// A repeated stop for the same reel keeps the first list, so the count check below
			// counts distinct reels.
			if(!dictReelSpinningDone.ContainsKey(reelIndex)) {
				dictReelSpinningDone.Add(reelIndex, activeSymbols);
			}

			// Once any boss reel shows a boss symbol, hasBossSymbol stays true for the rest of
			// this spin.
			if (this.bossReelIndices.Contains(reelIndex)) {
				for (int i = 0; i < activeSymbols.Count; i++) {
					if (activeSymbols [i].GetComponent<SymbolEntity> ().isBossSymbols) {
						hasBossSymbol = true;
					}
				}
			}

			if(dictReelSpinningDone.Count == SlotController.instance.commonConfiguration.numberOfReels) {
				/// 모든 릴이 멈추고 dicRellSpingningDone를 확인한다.
				/// all boss symbols stop show result animation
				StartCoroutine(ShowResult());
			}
		}
	}

	protected override IEnumerator ShowResult()
	{
		yield return new WaitForSeconds(1f);
		if(hasBossSymbol) {
			StartCoroutine(OwnCharacterView.instance.ShowCharacterAttack(EnumStripType.BOSS));
			while(OwnCharacterView.instance.CharacterAttacking) yield return null;//when character attack end
			yield return StartCoroutine(SymbolsEffectController.instance.ShowBossWildEffect(slotSpinEntity, dictReelSpinningDone)); //show boss wild effect
			// Rebuilds the dictionary from each reel's current symbols, so ShowSpinResult sees the
			// symbols as they are after the wild transformation.
			dictReelSpinningDone.Clear(); //reset dictionary
			for(int i = 0; i < SlotController.instance.ReelEntities.Count; i++) { // 변신연출이 끝난후, Boss Symbol이 변한 상태로 Active Symbols 리스트를 새로 생성함.
				ReelController reelController = SlotController.instance.ReelEntities[i];
				if(!dictReelSpinningDone.ContainsKey(reelController.reelIndex)) {
					dictReelSpinningDone.Add(reelController.reelIndex, reelController.GetActiveSymbols());
				}
			}
		}

		// Nothing is added or shown while slotSpinResultEntity is null.
		if(slotSpinResultEntity != null) {
			LogManager.D("Show Boss System Result");
			OwnCharacterView.instance.Reset();
			totalWinCoins += slotSpinResultEntity.TotalWinCoins;
			TotalWinView.instance.SetCoins(totalWinCoins);
			// On the final spin, the frame is hidden and OnEndedBossSystem is raised before the
			// spin result is shown.
			if (CheckLastBossGame ()) {
				BossSystemView.instance.HideBossFrame ();
				if(OnEndedBossSystem != null) OnEndedBossSystem();
			}
			yield return StartCoroutine(SlotController.instance.ShowSpinResult(slotSpinResultEntity, dictReelSpinningDone));
		}
	}
}
