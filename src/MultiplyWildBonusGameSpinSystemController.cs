using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MultiplyWildBonusGameSpinSystemController : AbstractSpinSystemController<MultiplyWildBonusGameSpinSystemController> {
	// Reel Index 세팅
	private ReelController currentSpinReelController;

	// 마지막 Bonus 게임 여부
	private bool isEndedBonusGame = false;

	// Generate Configuration
	private SlotSpinGenerateConfiguration slotSpinGenerateConfiguration;

	// multiply wild reel index (실제 슬롯 수 기반)
	public readonly int multiplyWildIndex = 3;
	// 선택된 symbol의 index
	private int chooseSymbolIndex = -1;
	// 이전 slot strip type
	private EnumStripType beforeStripType = EnumStripType.NONE;

	public override void Awake () {
		base.Awake();
		spinSystemType = EnumSpinSystemType.MULTIPLY_WILD;
	}

	/// <summary>
	/// Bonus 게임을 위한 SpinEntity를 생성하고 초기화한다.
	/// </summary>
	public void Initialize() {
		// Reads the strip type before the entity is replaced, so the score lookup uses the stage
		// that triggered the bonus.
		SlotController.instance.CallOnSpinBegin(EnumStripType.MULTIPLY_WILD);

		beforeStripType = SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType;
		// The configuration depends on beforeStripType and chooseSymbolIndex, so both must be set
		// before this call.
		slotSpinGenerateConfiguration = GenerateConfiguration();
		slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity(slotSpinGenerateConfiguration);
		SlotController.instance.SlotSpinEntity = slotSpinEntity;
		isEndedBonusGame = false;
	}

	/// <summary>
	/// Spin을 시작시키는 메소드.
	/// </summary>
	public override IEnumerator StartSpinProcess (SlotSpinEntity slotSpinEntity) {
		yield return null;
		this.slotSpinEntity = slotSpinEntity;
		// Reels are not stopped here; ShowReelStopResult stops each next reel in spinReelsOrder.
		StartCoroutine(SlotSpinCalculator.instance.CoroutineCalculate(this.slotSpinEntity));

		OwnCharacterView.instance.ShowCharacterReady(EnumStripType.MULTIPLY_WILD);

		for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++) {
			ReelSpinEntity reelSpinEntity = this.slotSpinEntity.ReelSpinEntities[i];
			SlotController.instance.ReelEntities[i].SpinReel(this.slotSpinEntity, reelSpinEntity);
		}
	}
	
	// Bonus를 시작하게 될 때, 모든 reel에 MultiplyWild를 적용시킨다.
	private SlotSpinGenerateConfiguration GenerateConfiguration() {
		// Bonus 기능에서는 보여지는 Spin도 Calculate도 모두 Reel CSV의 Strip을 사용하고, 곱하기 Wild심볼을 공개한다.
		SlotSpinGenerateConfiguration slotSpinGenerateConfiguration = new SlotSpinGenerateConfiguration(false, false, true);
		
		int betCount = BonusGameRateController.instance.GetSelectCount(-1);
		BonusGameScoreModel resultBonusGameScoreModel = BonusGameScoreController.instance.GetScoreBySelectedCount(-1, beforeStripType, betCount);
		
		MultiplyWildBonusEntity multiplyWildBonusEntity = new MultiplyWildBonusEntity();
		// Uses the 1-based reel index 3 together with the bonus score as the multiplier.
		multiplyWildBonusEntity.MultiplyWildReelIndex = MultiplyWildIndex;
		multiplyWildBonusEntity.MultiplyWildValue = resultBonusGameScoreModel.Score;
		// 선택한 Symbol의 index를 보낸다.
		multiplyWildBonusEntity.SelectMultiplyWildSymbol = chooseSymbolIndex;
		
		slotSpinGenerateConfiguration.MultiplyWildBonusEntity = multiplyWildBonusEntity;
		return slotSpinGenerateConfiguration;
	}
	
	/// <summary>
	/// 모든 슬롯머신의 스핀이 끝났을 때 콜백 메소드.
	/// </summary>
	/// <param name="reelIndex">Reel index.</param>
	/// <param name="activeSymbols">Active symbols.</param>
	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols) {
		// 1. StripType가 MultiplyWild일 경우에만 작동
		if (slotSpinEntity != null && StripTypeHelper.IsMultiplyWildStrip(slotSpinEntity.ReelStripRateModel.StripType) == true) {
			StartCoroutine(ShowReelStopResult(reelIndex, activeSymbols));
		}
	}
	
	protected IEnumerator ShowReelStopResult(int reelIndex, List<GameObject> activeSymbols) {
		bool hasWildSymbol = false;
		// Only a symbol matching the chosen index triggers the attack and the multiply effect.
		// With the default of -1, nothing matches.
		for (int i = 0; i < activeSymbols.Count; i++) {
			if (activeSymbols[i].GetComponent<SymbolEntity>().symbolIndex == chooseSymbolIndex) {
				hasWildSymbol = true;
			}
		}
		
		if (hasWildSymbol == true) {
			yield return new WaitForSeconds(0.5f);

			StartCoroutine(OwnCharacterView.instance.ShowCharacterAttack(EnumStripType.MULTIPLY_WILD));

			// Waits for the attack animation to finish before the wild effect starts.
			while (OwnCharacterView.instance.CharacterAttacking == true) {
				yield return null;
			}
			
			yield return StartCoroutine(SymbolsEffectController.instance.ShowMultiplyWildEffect(reelIndex, activeSymbols));
		}
		
		// ShowMultiplyWildEffect가 끝난 뒤에 활성화 코드를 실행 한다.
		if (dictReelSpinningDone.ContainsKey(reelIndex) == false) {
			dictReelSpinningDone.Add(reelIndex, activeSymbols);
		}
		
		if (dictReelSpinningDone.Count == SlotController.instance.commonConfiguration.numberOfReels) {
			// Alternate Match중인 모든 이펙트를 없앤다.
			SymbolsEffectController.instance.OffAlternateMatchEffect(dictReelSpinningDone);
			SlotController.instance.CurrentDictAllActiveSymbols = dictReelSpinningDone;
			
			// 결과가 나온 뭉쳐진 심볼로 이펙트를 진행시킨다.
			yield return StartCoroutine(SymbolsEffectController.instance.ShowAlternateMatchEffect(slotSpinResultEntity.AllNormalMatchSymbolList, dictReelSpinningDone));
			
			// 원소가 바뀌므로 2초 기다림.
			yield return new WaitForSeconds(2f);
			
			StartCoroutine(ShowResult());
		} else {
			// 다음으로 Stop될 Reel Index를 찾아온다.
			int nextReelIndex = -1;
			// nextReelIndex stays -1 only for the last reel in the order, and that reel reaches
			// the branch above instead.
			if (spinReelsOrder.Contains(reelIndex) && spinReelsOrder.Count > spinReelsOrder.IndexOf(reelIndex) + 1) {
				nextReelIndex = spinReelsOrder[spinReelsOrder.IndexOf(reelIndex) + 1];
			}
			
			// 임시 결과를 보여주기 위한 임의의 SpinEntity를 만들어준다.
			SlotSpinEntity tmpSlotSpinEntity = GenerateAlternateMatchLines(reelIndex);
			// 임시 결과 SlotSpinResultEntity 만들기
			SlotSpinResultEntity tmpResultEntity = SlotSpinCalculator.instance.Calculate(tmpSlotSpinEntity);
			
			if (LogManager.EnableDebugLog) {
				LogManager.D(this, tmpResultEntity.ToString());
			}
			
			// 지금 Stop된 Reel의 심볼 결과까지만 Effect를 보여준다.
			yield return StartCoroutine(SymbolsEffectController.instance.ShowAlternateMatchEffect(tmpResultEntity.AllNormalMatchSymbolList, dictReelSpinningDone));
			
			yield return new WaitForSeconds(0.3f);
			
			// 다음 Reel을 Stop한다.
			SlotController.instance.ReelEntities[nextReelIndex - 1].StopSpinReel();
			
			// Reels 3 to 5 get the bonusable effect just as they are stopped.
			if (effectReelIndices.Contains(nextReelIndex)) {
				if (OnBonusableEffect != null) {
					OnBonusableEffect(nextReelIndex);
				}
			}
		}
	}
	
	/// <summary>
	/// 결과를 보여주는 메소드.
	/// 1회 스핀에 대해서만 결과를 보여준다.
	/// </summary>
	protected override IEnumerator ShowResult() {
		LogManager.D("Show Bonus Game Result");
		
		// On exit the slot goes back to READY and no result or analytics are sent.
		if (SlotController.instance.Exiting) {
			// SlotState를 SlotState.READY로 설정한다.
			SlotController.instance.SetSlotState(SlotState.READY);
			yield break;
		}
		
		// 결과 Entity를 만들어준다.
		BonusGameResult bonusGameResult = new BonusGameResult(slotSpinEntity.BetCoins);
		bonusGameResult.Type = BonusGameResult.TYPE.MULTIPLY_WILD;
		bonusGameResult.TotalCoins = slotSpinResultEntity.TotalWinCoins;
		
		// 모든 Line Matching Effect를 보여준다.
		if (bonusGameResult.TotalCoins > 0) {
			SlotController.instance.SetSlotState(SlotState.SPIN_RESULT);
			StartCoroutine(SlotController.instance.ShowWinEffect(bonusGameResult.TotalCoins, true));
			yield return StartCoroutine(SymbolsEffectController.instance.ShowAllMatchSymbolEffect(slotSpinResultEntity.AllNormalMatchSymbolList, dictReelSpinningDone));
		}
		
		BonusGameView.instance.ShowBonusGameResult(bonusGameResult);
		
		OwnCharacterView.instance.Reset();

		// Set after the result view is shown; Clear resets it for the next bonus.
		isEndedBonusGame = true;
		
		if (OnShowBonusGameResult != null) {
			OnShowBonusGameResult(bonusGameResult);
		}

		// Analytics errors are logged and ignored, so they cannot stop the bonus flow.
		try {
			// Google analytics - send multi win coins
			string userKey = UserController.instance.UserModel.UserID;
			string userName = UserController.instance.UserModel.nickName;
			int stageNo = SlotController.instance.commonConfiguration.stageNumber;
			long plusWinCoins = bonusGameResult.TotalCoins;

			GoogleAnalytics.SubmitWinCoins(userKey, userName, stageNo, plusWinCoins.ToString(), "0", "0", EnumStripType.MULTIPLY_WILD);
		} catch (Exception e) {
			LogManager.E(this, e.ToString());
		}
	}

	public void HideAllSymbols() {
		for (int i = 0; i < SlotController.instance.SlotSpinEntity.ReelSpinEntities.Count; i++) {
			ReelSpinEntity reelSpinEntity = SlotController.instance.SlotSpinEntity.ReelSpinEntities[i];
			SlotController.instance.ReelEntities[i].HideReelSymbolsContainerForBonusGame(reelSpinEntity, 0);
		}
	}
	
	// 모든 Reel의 Symbol을 보여준다.
	public void ShowBonusSymbols() {
		foreach (ReelController reelController in SlotController.instance.ReelEntities) {
			reelController.ShowReelSymbolsContainerForBonusGame(BonusGameView.instance.showBonusSymbolPlayTime);
		}
	}
	
	public void CallEventOfFinishedBonusGame(BonusGameResult bonusGameResult) {
		
		if (OnFinishedBonusGame != null) {
			OnFinishedBonusGame(bonusGameResult);
		}
	}

	public void Clear() {
		isEndedBonusGame = false;
	}

	/// <summary>
	/// Stop된 Reel을 기준으로 Matching 여부를 확인하기 위한 임시 SpinEntity를 만들어준다.
	/// 아래와 같이 리엘 정보가 5개일 경우, 
	///		Reel	1	2	3	4	5
	///		Stop	O	X	O	O	O
	/// ========================================================
	/// 일 경우, 아래와 같이 SpinEntity를 설정하고,
	///		Reel	1	2	3	4	5
	///	SpinEntity	V	V	40	40	40
	/// ========================================================
	/// 이 결과를 기준으로 이펙트가 재생되어 화면상에 보여준다.
	/// </summary>
	/// <param name="stopReelIndex">Stop reel index.</param>
	private SlotSpinEntity GenerateAlternateMatchLines(int stopReelIndex) {
		// 임시로 SpinEntity를 만들어준다.
		SlotSpinEntity tmpSpinEntity = new SlotSpinEntity();
		tmpSpinEntity.SlotCommonConfiguration = SlotController.instance.commonConfiguration;
		
		// stop된 Reel Index가 몇 번째 Index인지 확인한다.
		int stopPosition = spinReelsOrder.IndexOf(stopReelIndex);
		
		// Fills all slots first so SetReelSpinEntity has an entry for every reel index.
		for (int i = 0; i < spinReelsOrder.Count; i++) {
			ReelSpinEntity reelSpinEntity = new ReelSpinEntity();
			reelSpinEntity.ReelIndex = i + 1;
			tmpSpinEntity.AddReelSpinEntity(reelSpinEntity);
		}
		
		for (int i = 0; i < spinReelsOrder.Count; i++) {
			int reelIndex = spinReelsOrder[i];
			
			ReelSpinEntity reelSpinEntity = new ReelSpinEntity();
			
			// Reels stopped at or before this point in the order keep their real strips. The
			// others get placeholders of 40. For example, after reel 5 (position 2), reels 1, 2
			// and 5 are real and reels 4 and 3 hold 40s.
			if (stopPosition >= i) {
				reelSpinEntity.CalculateReelStrip = slotSpinEntity.ReelSpinEntities[reelIndex - 1].CalculateReelStrip;
			} else {
				reelSpinEntity.CalculateReelStrip = new int[] { 40, 40, 40 };
			}
			
			tmpSpinEntity.SetReelSpinEntity(reelIndex, reelSpinEntity);
		}
		
		return tmpSpinEntity;
	}

	public int MultiplyWildIndex {
		get {
			return multiplyWildIndex;
		}
	}
	
	public int ChooseSymbolIndex {
		get {
			return chooseSymbolIndex;
		}

		set {
			chooseSymbolIndex = value;
		}
	}

	public bool IsEndedBonusGame {
		get {
			return isEndedBonusGame;
		}
		set {
			isEndedBonusGame = value;	
		}
	}

	public SlotSpinGenerateConfiguration SlotSpinGenerateConfiguration {
		get {
			return slotSpinGenerateConfiguration;
		}
		set {
			slotSpinGenerateConfiguration = value;	
		}
	}

	public static readonly List<int> effectReelIndices = new List<int> { 3, 4, 5 };

	// 실제 reel index 3, 4, 5 순으로 뭉치는 이펙트를 해야 함. 맞추기 위해 1, 2, 5, 4, 3 순으로 돌림.
	public static readonly List<int> spinReelsOrder = new List<int>  { 1, 2, 5, 4, 3 }; 

	public static event Action<BonusGameResult> OnShowBonusGameResult;
	public static event Action<BonusGameResult> OnFinishedBonusGame;
	public static event Action<int> OnBonusableEffect;
}
