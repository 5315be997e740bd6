/*
 * Runs the chance mode. It starts the calculation, spins every reel and records which reels show
 * bonus symbols as they stop. When all reels have stopped, a re-spin is granted only if the bonus
 * count exactly equals launchMinSymbolCount and none of those symbols sits on a reel listed in
 * bonusableConfiguration.reelIndices. The first re-spin comes through the player's own character
 * effect. If that also misses, the friend flow runs, and its callback chooses between a friend
 * re-spin and the result. A re-spin regenerates only the listed reels, removes them from the stop
 * dictionary so their new stops are recorded, and recalculates. Otherwise ShowResult closes the
 * mode and passes the result to SlotController.ShowSpinResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChanceSpinSystemController : AbstractSpinSystemController<ChanceSpinSystemController>
{
	public static event System.Action OnShowBonusSymbolAnimation;
	public static event System.Action OnEndedChanceSystem;

	/// <summary>
	/// Once true, reel stops are handled by the re-spin branch instead of the reel-2 reaction
	/// chain.
	/// </summary>
	private bool spinAgain = false;
	/// <summary>
	/// Together with doFriendSpinAgain, this makes each re-spin path run at most once per chance
	/// spin.
	/// </summary>
	private bool doBonusSpinAgain = false;
	private bool doFriendSpinAgain = false;

	public override void Awake ()
	{
		base.Awake ();
		spinSystemType = EnumSpinSystemType.CHANCE;
	}
	
	public override IEnumerator StartSpinProcess (SlotSpinEntity slotSpinEntity)
	{
		yield return null;
		LogManager.D ("ChanceSpinSystemController StartSpinProcess");
		this.slotSpinEntity = slotSpinEntity;
		spinAgain = false;
		doBonusSpinAgain = false;
		doFriendSpinAgain = false;
		/// 먼저 StartCoroutine을 시키고 릴을 돌려도 된다고 함. 
		StartCoroutine (SlotSpinCalculator.instance.CoroutineCalculate (slotSpinEntity)); // start calculate 계산서버에 보낼 준비 완료
		ReelStripRateModel rateModel = this.slotSpinEntity.ReelStripRateModel;
		// For a non-chance strip, only the calculation is started and no reel is spun here.
		if (rateModel != null && StripTypeHelper.IsChanceStrip (rateModel.StripType)) {
			for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++) {
				// slotSpinEntity = reelStripRateModel + ReelSpinEntities List
				// reelSpinEntity = SpinEntity - ReelSpinningConfiguration + StopIndex + StopDestinationY + 
				ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [i];
				SlotController.instance.ReelEntities [i].SpinReel (slotSpinEntity, reelSpinEntity);
			}
			yield return new WaitForSeconds (0.5f);
			StageButtonView.instance.ShowStopButton ();
		}
	}

	/// <summary>
	/// 릴에서 받아오는건 정해진 심볼 List만 받아옴. 보너스 심볼인지 체크하는 코드가 없음. 어느 릴에 있는지를 받아옴 -> Bonus symbol인지 체크 하는 함수 따로 만듦 CheckOnBonusSymbolAndShowAnimation함수
	/// </summary>
	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols)
	{
		if(slotSpinEntity != null && StripTypeHelper.IsChanceStrip(slotSpinEntity.ReelStripRateModel.StripType)) {
			LogManager.D("Reel Index : " + reelIndex);
			/// ReelController.ReelRules.cs - StopReel에서 상태 변경 시 Event : OnSpinningDone를 여기서 받아옴. 진행되는 ActiveSymbols 리스트(활성화 된 심볼 리스트)를 가져와 ReelSpinningDone에서 현재 릴에 있는 심볼 List를 비교하여 중복이 없으면 추가. Dictionary로 관리함
			if(!dictReelSpinningDone.ContainsKey(reelIndex)) {
				dictReelSpinningDone.Add(reelIndex, activeSymbols);
			}
			for (int i = 0; i < activeSymbols.Count; i++) {
				// A reel index is added once per bonus symbol, so a reel with two bonus symbols
				// counts twice toward launchMinSymbolCount.
				if (activeSymbols [i].GetComponent<SymbolEntity> ().isBonus) {
					LogManager.D("Has Bonus Symbol. reel Index is " + reelIndex);
					this.hasBonusSymbolReelIndexList.Add (reelIndex);
				}
			}
			
			// On the first pass, the base reaction chain runs and the event is raised while the
			// chain continues. Once enough bonus symbols are found, the bonusable effect is called
			// for the following reel, reelIndex + 1.
			if (!spinAgain) {// if not spin again effect
			CheckOnBonusSymbolAndShowAnimation(reelIndex, activeSymbols);
				if(keepGoingBonusSymbolEffect && OnShowBonusSymbolAnimation != null) OnShowBonusSymbolAnimation();
				if (hasBonusSymbolReelIndexList.Count >= SlotController.instance.bonusableConfiguration.launchMinSymbolCount) {
					SlotController.instance.CallOnBonusableEffect (reelIndex + 1);
				}
			} else {
				// During a re-spin, any re-spun reel with a bonus symbol animates, without the
				// reel-2 chain rule.
				BonusGameSymbolEffectView bonusGameSymbolEffectView = CheckOnBonusSymbolPerReel (activeSymbols);
				if (bonusGameSymbolEffectView != null && !SlotController.instance.Interrupted) {
					bonusGameSymbolEffectView.ShowBonusSymbolAnimation ();
					if(OnShowBonusSymbolAnimation != null) OnShowBonusSymbolAnimation();
				}
			}
			
			// The re-spin removes its reels from the dictionary, so this check passes again once
			// the re-spun reels stop.
			if(dictReelSpinningDone.Count == SlotController.instance.commonConfiguration.numberOfReels) {
				/// 모든 릴이 멈췄다면 
				SlotController.instance.CallOnSpinStop();
				// 보너스 심볼의 갯수가 Chance System을 시작하기 위한 Minimum Count와 같다면
				if (hasBonusSymbolReelIndexList.Count == SlotController.instance.bonusableConfiguration.launchMinSymbolCount) {
					BonusableEffectConfiguration bonusableEffectConfiguration = SlotController.instance.bonusableConfiguration;
					
					// Configuration의 reelIndics에서 요구하는 릴 번호가 있는지 확인함. elements that 1 to this value
					bool hasBonusSymbolInReelIndices = false;
					for (int i = 0; i < bonusableEffectConfiguration.reelIndices.Length; i++) {
						if (hasBonusSymbolReelIndexList.Contains (bonusableEffectConfiguration.reelIndices [i])) {
							hasBonusSymbolInReelIndices = true;
						}
					}

					// 원하는 릴 번호에 보너스심볼이 없다면, 다시 스핀을 시도함
					if(!hasBonusSymbolInReelIndices) {
						// The first miss plays the player's own re-spin effect, the second opens
						// the friend flow, and a third miss shows the result.
						if (!doBonusSpinAgain) {
							StartCoroutine (BonusSpinAgainEffect ());
							doBonusSpinAgain = true;
						} else if (!doFriendSpinAgain) {
							/// 키배틀 Show함수에 보낼 파라미터
							CompleteCallback callback = new CompleteCallback ();
							// A positive returnCode starts the friend re-spin. Any other code
							// shows the result after one second.
							callback.SetParseCallback (delegate (int returnCode, object obj) {
								if (returnCode > 0) {
									StartCoroutine (FriendBonusSpinAgainEffect ());
								} else {
									StartCoroutine (Waiting (1.0f, ()=>{
										StartCoroutine (ShowResult ());
									}));
								}
							});
							
							// The friend panel opens one second later and receives the callback
							// built above.
							StartCoroutine (Waiting (1.0f, ()=>{
								StartCoroutine (FriendController.instance.Show (false, callback));
							}));
							OwnCharacterView.instance.Reset ();
							doFriendSpinAgain = true;
						} else {
							/// 최종적으로 ShowResult 실행
							StartCoroutine (ShowResult ());
						}
					} else {
						StartCoroutine (ShowResult ());
					}
				} else {
					StartCoroutine (ShowResult ());
				}
			}
		}
	}

	public bool SpinAgain  {
		get {
			return spinAgain;
		}
		set {
			spinAgain = value;
		}
	}

	private IEnumerator Waiting (float waitTime, System.Action action)
	{
		yield return new WaitForSeconds (waitTime);
		if (action != null)
			action ();
	}
	
	private IEnumerator BonusSpinAgainEffect ()
	{
		StageButtonView.instance.DisableStopButton ();
		// The stop button is disabled first, then after one second the title plays, and the
		// re-spin waits until the attack has finished.
		yield return new WaitForSeconds (1);
		ChanceSystemView.instance.SetActive (true);
		ChanceSystemView.instance.ShakeReelTotalGameObject ();
		FriendController.instance.DisableButton ();
		FriendController.instance.Close ();
		OwnCharacterView.instance.ShowCharacterReady (slotSpinEntity.ReelStripRateModel.StripType);
		yield return StartCoroutine (ChanceSystemView.instance.ShowTitle (slotSpinEntity.ReelStripRateModel.StripType));
		
		StartCoroutine (OwnCharacterView.instance.ShowCharacterAttack (slotSpinEntity.ReelStripRateModel.StripType));
		while (OwnCharacterView.instance.CharacterAttacking) { //when character attack end
			yield return null;
		}

		StartSpinAgain ();
	}

	private IEnumerator FriendBonusSpinAgainEffect ()
	{
		// The character ID is read before the one-second wait, and that ID's attack is played.
		int characterID = FriendController.instance.GetCurrentCharacterID ();
		yield return new WaitForSeconds (1);
		StartCoroutine (FriendCharacterView.instance.ShowCharacterAttack (characterID, slotSpinEntity.ReelStripRateModel.StripType));
		while (FriendCharacterView.instance.CharacterAttacking) { //when character attack end
			yield return null;
		}

		StartSpinAgain ();
	}

	private void StartSpinAgain ()
	{
		// Interrupted is cleared so the re-spin branch can still animate bonus symbols, since it
		// checks this flag.
		SlotController.instance.Interrupted = false;
		OwnCharacterView.instance.ShowChanceTargetEffect ();
		BonusableEffectConfiguration bonusableEffectConfiguration = SlotController.instance.bonusableConfiguration;
		for (int i = 0; i < bonusableEffectConfiguration.reelIndices.Length; i++) {
			int reelIndex = bonusableEffectConfiguration.reelIndices [i];
			LogManager.D ("Reel Spinnning Again : " + reelIndex);
			/// 설정된 릴만 다시 스핀 함. -> ReelIndex
			ReelSpinEntity newReelSpinEntity = ReelStripGenerator.instance.GenerateReelSpinEntity (reelIndex, SlotController.instance.commonConfiguration, slotSpinEntity.ReelStripRateModel.StripType);
			slotSpinEntity.SetReelSpinEntity (reelIndex, newReelSpinEntity);
			//dictionary contains key then remove
			this.dictReelSpinningDone.Remove(reelIndex);
			// Set before SpinReel, so the stops of these reels are handled by the re-spin branch.
			this.spinAgain = true;
			SlotController.instance.ReelEntities [reelIndex-1].SpinReel (slotSpinEntity, newReelSpinEntity); // 설정된 릴만 새로 Spin
			SlotController.instance.CallOnBonusableEffect (reelIndex);
		}
		// The calculation starts again once every listed reel is spinning.
		StartCoroutine (SlotSpinCalculator.instance.CoroutineCalculate (slotSpinEntity)); //start calculate
	}

	protected override IEnumerator ShowResult()
	{
		LogManager.D ("Show Chance System Result");
		OwnCharacterView.instance.Reset ();
		FriendController.instance.Close ();
		FriendController.instance.EnableButton ();
		// The end event is raised before the result is handed off. ShowSpinResult is started
		// without waiting, and the chance view is hidden right after it starts.
		if (ChanceSpinSystemController.OnEndedChanceSystem != null)
			ChanceSpinSystemController.OnEndedChanceSystem ();
		StartCoroutine (SlotController.instance.ShowSpinResult (slotSpinResultEntity, dictReelSpinningDone));
		ChanceSystemView.instance.SetActive (false);
		yield break;
	}
}
