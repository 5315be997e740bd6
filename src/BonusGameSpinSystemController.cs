/*
 * Runs the bonus-game mode, which spins the reels one at a time. Initialize must run first. It
 * calls the spin-begin notification, remembers the pre-bonus strip type for score lookup, and
 * generates a fresh spin entity. It also creates a new result and an empty list of scored reels.
 * StartSpinProcess spins reel 1. Each reel-stop event makes sure that reel is scored, triggering
 * the push-button step automatically if the player did not press it. After 1.5 seconds it either
 * spins the next reel or, after the last one, shows the accumulated BonusGameResult.
 * OnClickPushButton is the per-reel scoring step, and onClickedPushButtonList lets each reel score
 * at most once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusGameSpinSystemController : AbstractSpinSystemController<BonusGameSpinSystemController>
{
	public static event System.Action<BonusGameResult> OnShowBonusGameResult;
	public static event System.Action<BonusGameResult> OnFinishedBonusGame;

	/// <summary>
	/// Passed to the score lookup, so the points for each reel depend on the stage that led into
	/// the bonus game.
	/// </summary>
	private EnumStripType beforeStripType = EnumStripType.NONE;
	private ReelController currentSpinReelController;
	/// <summary>
	/// Holds the indices of reels already scored. It is checked both by the automatic trigger and
	/// by OnClickPushButton.
	/// </summary>
	private List<int> onClickedPushButtonList;
	private BonusGameResult bonusGameResult;

	private bool isEndedBonusGame;
	
	public override void Awake ()
	{
		base.Awake ();
		spinSystemType = EnumSpinSystemType.BONUS_GAME;
	}
	
	public void Initialize() 
	{
		SlotController.instance.CallOnSpinBegin (EnumStripType.BONUS_GAME);
		// This is read before SlotSpinEntity is replaced below, so it still holds the strip type
		// of the spin that led into the bonus game.
		beforeStripType = SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType; // 보너스 게임 전의 StripType
		SlotSpinGenerateConfiguration slotSpinGenerateConfiguration = new SlotSpinGenerateConfiguration (true, false, false);
		slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity (slotSpinGenerateConfiguration);
		SlotController.instance.SlotSpinEntity = slotSpinEntity;
		onClickedPushButtonList = new List<int>();
		bonusGameResult = new BonusGameResult (SlotController.instance.CurrentBetCoins);
		isEndedBonusGame = false;
	}

	public override IEnumerator StartSpinProcess (SlotSpinEntity slotSpinEntity)
	{
		// Waits one frame and then spins the first reel. _spin takes 1-based reel numbers.
		yield return null;
		_spin (1);
	}

	protected override void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols)
	{
		// Reel-stop events from other modes are ignored here by the strip-type check.
		if(slotSpinEntity != null && StripTypeHelper.IsBonusGameStrip(slotSpinEntity.ReelStripRateModel.StripType)) {
			// 자동스핀이 아닌경우 휠릭이 한번도 클릭 되지 않았을 경우 자동으로 클릭 이벤트가 발생하게 되고 이때는 ForceStop값을 False로 준다. 이벤트가 정지 연출 없이 강제 정지가 됨
			if(!onClickedPushButtonList.Contains (reelIndex)) {
				// The false argument asks the symbol effect not to interrupt the reel spin, since
				// the reel has already stopped.
				StartCoroutine(OnClickPushButton(false));
			}

			// The comparison treats reelIndex as 1-based. With 5 reels, stops of reels 1 to 4 each
			// spin reel index + 1, and the stop of reel 5 fails 5 > 5, so the result is shown.
			StartCoroutine(Waiting(1.5f, ()=> {
				if(SlotController.instance.commonConfiguration.numberOfReels > reelIndex) {
					LogManager.D("Spin : " + (reelIndex + 1));
					// If the slot is exiting, it goes back to READY and the remaining reels are
					// never spun.
					if(SlotController.instance.Exiting) {
						SlotController.instance.SetSlotState(SlotState.READY, null);
					} else {
						_spin(reelIndex+1);
					}
				} else {
					SlotController.instance.CurrentDictAllActiveSymbols = dictReelSpinningDone;
					StartCoroutine(ShowResult());
				}
			}));
		}
	}

	protected override IEnumerator ShowResult()
	{
		LogManager.D("Show Bonus Game Result");
		// If the slot is exiting, it goes back to READY without showing the result or raising
		// OnShowBonusGameResult.
		if(SlotController.instance.Exiting) {
			SlotController.instance.SetSlotState(SlotState.READY, null);
			yield break;
		}

		yield return new WaitForSeconds(1.0f);
		BonusGameView.instance.ShowBonusGameResult (bonusGameResult);
		OwnCharacterView.instance.Reset ();
		TotalWinView.instance.Hide ();
		// Other code can read or reset this through IsEndedBonusGame.
		isEndedBonusGame = true;

		if(OnShowBonusGameResult != null) OnShowBonusGameResult(bonusGameResult);

		// Analytics runs last and inside try/catch, so a failure is only logged after the result
		// has already been shown and the event raised.
		try {
			string localUserId = UserController.instance.UserModel.UserID;
			string localNickName = UserController.instance.UserModel.nickName;
			int localStageNumber = SlotController.instance.commonConfiguration.stageNumber;
			string won = bonusGameResult.TotalCoins.ToString();
			GoogleAnalytics.SubmitWinCoins(localUserId, localNickName, localStageNumber, won, "0", "0", EnumStripType.BONUS_GAME);
		} catch (System.Exception e) {
			LogManager.E(this, e.ToString());
		}
	}

	public void HideAllSymbols()
	{
		// Pairs each ReelSpinEntity with the ReelController at the same position, so ReelEntities
		// needs at least as many entries as ReelSpinEntities.
		for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++) {
			ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [i];
			SlotController.instance.ReelEntities [i].HideReelSymbolsContainerForBonusGame (reelSpinEntity, 0);
		}
	}

	public void ShowBonusSymbols()
	{
		foreach(ReelController reelController in SlotController.instance.ReelEntities) {
			reelController.ShowReelSymbolsContainerForBonusGame(BonusGameView.instance.showBonusSymbolPlayTime);
		}
	}

	public void Clear()
	{
		for(int i = 0; i < SlotController.instance.ReelEntities.Count; i++) {
			SlotController.instance.ReelEntities[i].ClearExtraSymbolContainer();
		}
	}
	
	private void _spin(int reelIndex) 
	{
		// Converts the 1-based reel number to list positions in both the spin entities and the
		// reel controllers.
		ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities [reelIndex-1];
		currentSpinReelController = SlotController.instance.ReelEntities [reelIndex-1];
		currentSpinReelController.SpinReel (slotSpinEntity, reelSpinEntity);	
		OwnCharacterView.instance.ShowCharacterReady(EnumStripType.BONUS_GAME);
		StageButtonView.instance.ShowPushButton ();
	}

	public IEnumerator OnClickPushButton (bool needReelSpinInterrupt = true)
	{
		LogManager.D("OnClick Push Button");
		// Does nothing if no reel has spun yet or if the current reel is already scored.
		if (currentSpinReelController != null && !onClickedPushButtonList.Contains (currentSpinReelController.reelIndex)) {
			// Keeps a local reference because currentSpinReelController can move on to the next
			// reel while the effect coroutine below is still running.
			ReelController cloneReelController = currentSpinReelController;
			// The reel is marked before the yield, so another press or the automatic trigger
			// during the effect is ignored.
			onClickedPushButtonList.Add (cloneReelController.reelIndex);
			int selectedCount = BonusGameRateController.instance.GetSelectCount (cloneReelController.reelIndex);
			BonusGameScoreModel bonusGameScoreModel = BonusGameScoreController.instance.GetScoreByReelIndex (cloneReelController.reelIndex, beforeStripType);
			// Points are added to the result right away, but the on-screen total updates only
			// after the effect finishes.
			bonusGameResult.AddBonusGameResultPerReel (selectedCount, bonusGameScoreModel);
			yield return StartCoroutine (SymbolsEffectController.instance.StartBonusGameSymbolEffect(selectedCount, bonusGameScoreModel, cloneReelController, needReelSpinInterrupt));
			TotalWinView.instance.SetCoins (bonusGameResult.SumCoins);
		}
	}

	public void CallEventOfFinishedBonusGame (BonusGameResult bonusGameResult)
	{
		if (OnFinishedBonusGame != null) {
			OnFinishedBonusGame (bonusGameResult);
		}
	}

	private IEnumerator Waiting (float waitTime, System.Action action)
	{
		// Runs the action after the delay, and only if it is not null.
		yield return new WaitForSeconds (waitTime);
		if (action != null)
			action ();
	}
	 
	public bool IsEndedBonusGame {
		get {
			return isEndedBonusGame;
		}
		set {
			isEndedBonusGame = value;
		}
	}
}
