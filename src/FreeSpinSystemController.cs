/*
 * Runs the free-spin rounds of a slot stage and keeps a running win total across the spins of one
 * round. StartSpinProcess stores the spin, starts every reel and the result calculation, then
 * after 1.5 seconds either plays the reel effect and interrupts the reels (when reels 2–4 show a
 * wild) or stops them normally. Each reel's done callback is collected in dictReelSpinningDone,
 * and once all reels have reported, ShowResult adds the win to the total, advances the user's
 * free-spin count and hands the result to SlotController. A long-boom event stops one reel and, if
 * its calculated strip holds a wild, turns that whole reel into wilds after it stops.
 * totalWinCoins and isEndedFreeSpinGame carry over between spins until the first spin of a new
 * round or Clear resets them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Free spin system controller.
/// </summary>
public class FreeSpinSystemController : AbstractSpinSystemController<FreeSpinSystemController> {
	/// <summary>
	/// FreeSpin 결과 화면.
	/// </summary>
	public FreeSpinSystemResultView freeSpinResultView;
	
	// Free Spin Reel Indices
	private List<int> freeSpinReelIndices = new List<int> { 2, 3, 4 };
	
	// Free Spin 게임에 대한 총 승리 코인
	private long totalWinCoins = 0L;
	// 마지막 FreeSpin까지 진행했는지 여부 확인
	private bool isEndedFreeSpinGame = false;
	
	public override void Awake () {
		base.Awake();

		// Only when no view singleton exists yet, a view object is searched for and activated.
		if (FreeSpinSystemView.instance == null) {
			FreeSpinSystemView freeSpinSystemView = CommonUtils<FreeSpinSystemView>.FindOneFromAllObject();
			if (freeSpinSystemView != null) {
				freeSpinSystemView.gameObject.SetActive(true);
			}
		}

		if (freeSpinResultView == null) {
			freeSpinResultView = CommonUtils<FreeSpinSystemResultView>.FindOneFromAllObject();
		}
		
		spinSystemType = EnumSpinSystemType.FREE_SPIN;
	}
	
	public override void OnEnable() {
		base.OnEnable();
		// The event is static, so the handler is removed again in OnDisable, which keeps a
		// disabled controller from reacting to reel effects.
		FreeSpinReelEffectView.OnStartLongBoomEffect += HandleOnStartLongBoomEffect;
	}
	
	public override void OnDisable() {
		base.OnDisable();
		FreeSpinReelEffectView.OnStartLongBoomEffect -= HandleOnStartLongBoomEffect;
	}
	
	/// <summary>
	/// Spin을 시작시키는 메소드.
	/// </summary>
	/// <param name="slotSpinEntity">스핀 정보.</param>
	public override IEnumerator StartSpinProcess(SlotSpinEntity slotSpinEntity) {
		yield return null;
		LogManager.D("FreeSpinSystemController StartSpinProcess");
		this.slotSpinEntity = slotSpinEntity;

		// 첫 번째 Free Spin일 때, totalWinCoins 초기화
		FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
		// A count of 0 marks the first spin of a round, because ShowResult increments the count
		// after every spin. If no entity exists, the previous totals are kept.
		if (freeSpinEntity != null && freeSpinEntity.CurrentFreeSpinCount == 0) {
			totalWinCoins = 0L;
			isEndedFreeSpinGame = false;
		}

		// Reel entity i is driven by ReelEntities[i], so both lists must have the same order and
		// at least as many controllers as spin entities.
		for (int i = 0; i < this.slotSpinEntity.ReelSpinEntities.Count; i++) {
			ReelSpinEntity reelSpinEntity = this.slotSpinEntity.ReelSpinEntities[i];
			SlotController.instance.ReelEntities[i].SpinReel(slotSpinEntity, reelSpinEntity);
		}
		
		// The calculation runs alongside the reel animation. ShowResult does nothing if the result
		// is still null when the reels finish.
		StartCoroutine(SlotSpinCalculator.instance.CoroutineCalculate(slotSpinEntity));
		
		yield return new WaitForSeconds(1.5f);
		
		// On the wild branch, the effect coroutine finishes before any reel is interrupted.
		// Otherwise each reel gets the normal stop.
		if (HasWildSymbol() == true) {
			yield return StartCoroutine(FreeSpinReelEffectView.instance.ShowEffect());
			for (int i = 0; i < this.slotSpinEntity.ReelSpinEntities.Count; i++) {
				SlotController.instance.ReelEntities[i].SpinInterrupt();
			}
		} else {
			for (int i = 0; i < this.slotSpinEntity.ReelSpinEntities.Count; i++) {
				SlotController.instance.ReelEntities[i].StopSpinReel();
			}
		}
	}

	/// <summary>
	/// 모든 슬롯머신의 스핀이 끝났을 때 콜백 메소드.
	/// </summary>
	/// <param name="reelIndex">Reel index.</param>
	/// <param name="activeSymbols">Active symbols.</param>
	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols) {
		// 1. StripType가 FreeSpin일 경우에만 작동
		if (slotSpinEntity != null && StripTypeHelper.IsFreeSpinStrip(slotSpinEntity.ReelStripRateModel.StripType) == true) {
			// The ContainsKey guard keeps a reel that reports twice from counting twice toward
			// numberOfReels.
			if (dictReelSpinningDone.ContainsKey(reelIndex) == false) {
				dictReelSpinningDone.Add(reelIndex, activeSymbols);
			}
			
			// 모든 Reel의 스핀이 끝났을 때 Result를 보여준다.
			if (dictReelSpinningDone.Count == SlotController.instance.commonConfiguration.numberOfReels) {
				StartCoroutine(ShowResult());
			}
		}
	}
	
	/// <summary>
	/// 결과 보여주기.
	/// </summary>
	protected override IEnumerator ShowResult() {
		if (slotSpinResultEntity != null) {
			LogManager.D("Show FreeSpin System Result");

			OwnCharacterView.instance.Reset();
			
			// 총 승리 코인을 추가해서 Text에 표시해준다.
			totalWinCoins += slotSpinResultEntity.TotalWinCoins;
			// The total accumulates over the round. For example, spins winning 100 and then 250
			// display 350.
			TotalWinView.instance.SetCoins(totalWinCoins);

			FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
			// This increment is what makes CheckLastFreeSpin true later. For example, with a total
			// of 5, the count reaches 5 after the fifth result.
			freeSpinEntity.CurrentFreeSpinCount++;

			yield return StartCoroutine(SlotController.instance.ShowSpinResult(slotSpinResultEntity, dictReelSpinningDone));
		}
	}
	
	/// <summary>
	/// Looks up the score model for the given strip type and the current bet count, using -1 as the
	/// selection key for both lookups.
	/// </summary>
	public BonusGameScoreModel GetFreeSpinInformation(EnumStripType stripType) {
		// 배팅 카운트를 가져온다.
		int betCount = BonusGameRateController.instance.GetSelectCount(-1);
		// 배팅 카운트에 해당하는 점수를 BonusGameScoreController instance에서 가져온다.
		return BonusGameScoreController.instance.GetScoreBySelectedCount(-1, stripType, betCount);
	}
	
	// 마지막 프리스핀인지 체크하고 결과 화면을 보여주는 메소드.
	public bool CheckLastFreeSpinAndShowResult() {
		// On the last spin, the result view gets the accumulated total, the user's entity is
		// removed, and the flag is set. Because of the flag, CheckLastFreeSpin still returns true
		// after the entity is gone.
		if (CheckLastFreeSpin() == true) {

			FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);

			// Free Spin 결과 화면 보여주기.
			freeSpinResultView.ShowResult(totalWinCoins, freeSpinEntity);

			// Free Spin 정보 제거하기.
			UserController.instance.RemoveFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);

			// Free Spin 게임을 끝냈는지 여부 설정
			isEndedFreeSpinGame = true;

			return true;
		}
		
		return false;
	}
	
	// 마지막 프리스핀인지 체크하는 메소드.
	public bool CheckLastFreeSpin() {
		// With no spin started yet, the result is false. A missing entity also gives false, and
		// only an exact match of total and current count counts as last.
		if (slotSpinEntity != null) {

			// 이미 게임 진행이 끝난 경우
			if (isEndedFreeSpinGame == true) {
				return true;
			}
			
			FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
			
			if (freeSpinEntity != null && freeSpinEntity.TotalFreeSpinCount == freeSpinEntity.CurrentFreeSpinCount) {
				return true;
			}
		}
		
		return false;
	}
	
	// 프리스핀의 첫 번째 스핀인지 체크하는 메소드.
	public bool CheckFirstFreeSpin() {
		// True only while the entity exists and ShowResult has not yet incremented its count.
		FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
		if (freeSpinEntity != null && freeSpinEntity.CurrentFreeSpinCount == 0) {
			return true;
		}
		
		return false;
	}
	
	private bool HasWildSymbol() {
		bool hasWildSymbol = false;
		for (int j = 0; j < freeSpinReelIndices.Count; j++) {
			// The entries of freeSpinReelIndices are 1-based reel numbers, so the default {2,3,4}
			// reads entries 1 to 3. The displayed ShowReelStrip is checked, and the search stops
			// at the first wild found.
			ReelSpinEntity checkReelSpinEntity = slotSpinEntity.ReelSpinEntities[freeSpinReelIndices[j] - 1];
			for (int i = 0; i < checkReelSpinEntity.ShowReelStrip.Length; i++) {
				if (SymbolInformation.instance.IsWildSymbol(checkReelSpinEntity.ShowReelStrip[i])) {
					hasWildSymbol = true;
					break;
				}
			}
			if (hasWildSymbol == true) {
				break;
			}
		}
		return hasWildSymbol;
	}
	
	private void HandleOnStartLongBoomEffect (int reelIndex) {
		// reelIndex is 1-based. The reel is stopped first, and then only its calculated strip
		// decides whether it becomes wild.
		ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities[reelIndex - 1];
		ReelController reelController = SlotController.instance.ReelEntities[reelIndex - 1];
		reelController.StopSpinReel();

		bool hasWildSymbol = false;
		for (int i = 0; i < reelSpinEntity.CalculateReelStrip.Length; i++) {
			if (SymbolInformation.instance.IsWildSymbol(reelSpinEntity.CalculateReelStrip[i])) {
				hasWildSymbol = true;
				break;
			}
		}

		// Wild 심볼로 수정
		if (hasWildSymbol) {
			StartCoroutine(ChangeWildSymbol(reelController, reelSpinEntity));
		}
	}
	
	// Wild 심볼로 교체하는 코루틴 메소드.
	private IEnumerator ChangeWildSymbol(ReelController reelController, ReelSpinEntity reelSpinEntity) {
		// Symbols are replaced only after the reel reports that it has stopped, checked once per
		// frame.
		while (reelController.IsStopped() == false) {
			yield return null;
		}
		
		for (int i = 0; i < reelSpinEntity.CalculateReelStrip.Length; i++) {
			// Every row of the calculated strip is replaced with a WILD symbol, and the returned
			// object is activated.
			reelController.ReplaceSymbols(i, EnumSymbolType.WILD).SetActive(true);
		}
	
		// If this reel had already reported done, its stored symbols are refreshed so the result
		// uses the wild objects. Otherwise, the later done callback adds them.
		if (dictReelSpinningDone.ContainsKey(reelController.reelIndex) == true) {
			dictReelSpinningDone[reelController.reelIndex] = reelController.GetActiveSymbols();
		}
	}
	
	/// <summary>
	/// The setter replaces the list. HasWildSymbol subtracts one from each value, so values must
	/// lie between 1 and the reel count.
	/// </summary>
	public List<int> FreeSpinReelIndices {
		get {
			return freeSpinReelIndices;
		}
		set {
			freeSpinReelIndices = value;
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

	public bool IsEndedFreeSpinGame {
		get {
			return isEndedFreeSpinGame;
		}
		set {
			isEndedFreeSpinGame = value;
		}
	}

	/// <summary>
	/// Resets the same round-wide values as the first-spin branch of StartSpinProcess.
	/// </summary>
	public void Clear() {
		this.isEndedFreeSpinGame = false;
		this.totalWinCoins = 0L;
	}
}
