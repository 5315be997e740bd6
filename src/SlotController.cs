/*
 * Runs one slot stage. It builds pooled symbol objects and reels, then moves each spin request
 * through a READY, SPINNING, SPIN_RESULT state machine: it charges the bet, hands the generated
 * spin to SlotSpinSystemController, and later credits wins and plays result effects. After each
 * result, CheckPopupOnSpinEnded runs a fixed chain of follow-ups (boss, free-spin or bonus totals,
 * paid "once again" offers, level-up, random games) and then returns to READY. At READY,
 * SetSlotState starts the next spin when auto spin is on or a follow-up supplied a generate
 * configuration. Static events let other views react to state changes, spin start and stop, and
 * match effects, and the exiting flag cuts the result chain short.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// A singleton MonoBehaviour through its base class; code elsewhere reaches it as
/// SlotController.instance, as SubmitGoogleAnalystics does.
/// </summary>
public class SlotController : ZFSingletonMonoBehaviour<SlotController> 
{
	public SlotCommonConfiguration commonConfiguration;
	public List<ReelSpinningConfiguration> spinningConfigurationList;
	public BonusableEffectConfiguration bonusableConfiguration;
	public SymbolConfiguration symbolConfiguration;

	public CharacterTakeController characterTakeController;
	PopupAllinController popupAllinController;
	PopupShopController popupShopController;
	OnceAgainPopupView onceAgainPopupView;
	NotEnoughCoinsPopupView notEnoughCoinsPopupView;
	StageProductPopupController stageProductPopupController;
	RandomGameView randomGameView;
	FreeSpinSystemResultView freeSpinSystemResultView;

	/// <summary>
	/// Set true only when the player confirms leaving; ShowSpinResult and CheckPopupOnSpinEnded
	/// then turn auto spin off and return to READY instead of continuing. Initialize resets it.
	/// </summary>
	bool exiting = false;

	/// <summary>
	/// Counts spins started since Initialize; StartSpin runs the device-token check when the count
	/// is a multiple of 30, so on the first spin and then at counts 30, 60 and so on.
	/// </summary>
	long currentSpinCount = 0;

	/// <summary>
	/// Number of objects created for each normal, wild and bonus symbol ID; computed in Initialize
	/// before the pool is built.
	/// </summary>
	int symbolPoolSize;

	List<ReelController> reelEntities = new List<ReelController>();

	int currentBetCoins = 1;

	SlotState currentSlotState;

	/// <summary>
	/// onAutoSpin holds the player's choice, and currentOnAutoSpin copies it at each StartSpin, so
	/// toggling during a spin only takes effect on the next one.
	/// </summary>
	bool onAutoSpin = false;
	bool currentOnAutoSpin = false;
	/// <summary>
	/// The last generated spin. StartSpin reuses it unchanged after a MULTIPLY_WILD strip, and
	/// later steps read its strip type, bet lines and bet coins.
	/// </summary>
	SlotSpinEntity slotSpinEntity;
	/// <summary>
	/// -1 means today's all-in bonus count is not known yet; CheckBalanceAllinCount fetches it only
	/// in that state, and the low-balance alert sets it back to -1 after offering the all-in popup.
	/// </summary>
	int todayAllInBonusCount = -1;
	/// <summary>
	/// Set by OnFinishedBonusGame and cleared at each StartSpin; a non-null value makes
	/// CheckPopupOnSpinEnded show the bonus total.
	/// </summary>
	BonusGameResult bonusGameResult;
	/// <summary>
	/// Set by CheckDeviceToken; once true, CheckLoginDuplicate refuses every later spin.
	/// </summary>
	bool isLoginDuplicate = false;

	/// <summary>
	/// Set by InterruptSpin and cleared at the start of each spin.
	/// </summary>
	bool interrupted = false;
	public bool Interrupted
	{
		get { return interrupted; }
		set { interrupted = value; }
	}

	/// <summary>
	/// Holds the running line-by-line match effect so that EffectOffActiveSymbols can stop it.
	/// </summary>
	Coroutine currentSlotEffectCoroutine;
	public Coroutine CurrentSlotEffectCoroutine 
	{ 
		get { return currentSlotEffectCoroutine; } 
		set { currentSlotEffectCoroutine = value; }
	}

	/// <summary>
	/// Symbol objects shown for the current result; ShowSpinResult sets it and
	/// EffectOffActiveSymbols walks it.
	/// </summary>
	Dictionary<int, List<GameObject>> currentDictAllActiveSymbols;
	/// <summary>
	/// InitializeRandomStrip fills all 100 slots with random symbol IDs.
	/// </summary>
	int[] randomIndices = new int[100];

	PaymentTypeEntity paymentTypeEntity_Stage;
	PaymentTypeEntity paymentTypeEntity_NotEnoughCoins;

	/// <summary>
	/// Popups that the Escape key closes before the leave dialog opens; InitPopupList fills it
	/// once.
	/// </summary>
	List<PopupOnOff> popupOnOffList = new List<PopupOnOff>();

	/// <summary>
	/// Once CheckBetCoinsDown sets this flag, no code in this class clears it; isShowNotEnoughPopup
	/// keeps the not-enough-coins popup to a single showing.
	/// </summary>
	bool isBetCoinsDown = false;
	bool isShowNotEnoughPopup;

	/// <summary>
	/// Static events outlive any one stage instance; each one is null-checked before it is raised.
	/// </summary>
	public static event System.Action OnStageReady;
	public static event System.Action OnStageDestroy;
	public static event System.Action<SlotState> OnChangeSlotState;
	public static event System.Action<EnumStripType> OnSpinBegin;
	public static event System.Action OnSpinStop;
	public static event System.Action<int> OnBonusableEffect;
	public static event System.Action OffAllEffect;
	public static event System.Action<NormalMatchLineResult> OnStartEachLineMatchEffect;
	public static event System.Action<BonusMatchResult> OnStartBonusSymbolMatchEffect;
	public static event System.Action OnSpinInterrupted;

	/// <summary>
	/// Waits one frame at a time until BuildSettings.instance exists, then runs Initialize to
	/// completion before marking the controller initialized.
	/// </summary>
	public override IEnumerator Start ()
	{
		initialized = false;
		while (BuildSettings.instance == null)
		{
			yield return null;
		}
		yield return StartCoroutine(Initialize());
		initialized = true;
	}

	private void Update()
	{
		// Escape either closes an open popup or opens the leave-stage dialog, through
		// PopupShowExit.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PopupShowExit();
		}
	}

	public override IEnumerator Initialize ()
	{
		// Components are attached first; pool creation below writes to SymbolInformation.instance,
		// and StartSpin later calls SlotSpinSystemController.instance.
		_AddComponent();

		while (UserController.instance == null)
		{
			yield return null;
		}

		// Only scenes other than "Simulator" build the pool, reels and bet UI; the two payment
		// requests below run in every scene.
		if (Application.loadedLevelName != "Simulator")
		{
			// Example: 5 reels with 4 symbols per container give 5 × 4 × 2 = 40 pooled objects per
			// normal, wild and bonus ID.
			symbolPoolSize = commonConfiguration.numberOfReels * commonConfiguration.reelSymbolsContainerSymbolCount * 2;

			// Order matters here, because InitializeRandomStrip reads the keys of the pool built
			// on the line above.
			InitializeSymbolObjectsPool();
			InitializeRandomStrip();

			InitializeReelObjects();

			if (BalanceController.instance != null)
				BalanceController.instance.SetBalanceText(UserController.instance.GetCoins());

			// A saved bet above zero overrides the configured default, and OnChangeBettingCoins
			// refreshes the bet texts; without a user model the default stays and the texts are
			// not refreshed.
			currentBetCoins = commonConfiguration.defaultBetCoins;
			if (UserController.instance != null && UserController.instance.UserModel != null)
			{
				int betCoins = UserController.instance.UserModel.betCoins;
				if (betCoins > 0)
				{
					currentBetCoins = betCoins;
				}
				OnChangeBettingCoins(currentBetCoins);
			}

			StageButtonView.instance.InitializeButtons(EnumStripType.NORMAL_ROW);

			if (OnStageReady != null)
				OnStageReady.Invoke();

			InitPopupList();

			// Any free-spin entry left for this stage is removed on entry, so StartSpin takes the
			// paid path until a new entry appears.
			FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(commonConfiguration.stageNumber);
			if (freeSpinEntity != null)
			{
				UserController.instance.RemoveFreeSpinEntity(commonConfiguration.stageNumber);
			}
		}

		// Both requests are asynchronous, and their callbacks fill the payment entities later, so
		// these fields can still be null when a popup first needs them.
		GetPaymentEntityNotEnoughCoins();
		GetPaymentEntityStage();

		// Resetting the counter to zero makes the next spin run the device-token check.
		exiting = false;
		currentSpinCount = 0;
	}

	private void InitPopupList()
	{
		// The Count check keeps repeated calls from adding the same three popups twice.
		if (popupOnOffList != null && popupOnOffList.Count < 1)
		{
			popupOnOffList.Add(BalanceController.instance.popupOptionController);
			popupOnOffList.Add(BalanceController.instance.popupShopController);
			popupOnOffList.Add(FriendController.instance.popupFriendController);
		}
	}

	/// <summary>
	/// Each component is added only when it is missing, and each popup reference is looked up only
	/// while it is still null, so repeated calls add nothing twice.
	/// </summary>
	private void _AddComponent()
	{
		if (!GetComponent<SymbolInformation>())
		{
			gameObject.AddComponent<SymbolInformation>();
		}

		if (!GetComponent<StageSlotDataController>())
		{
			gameObject.AddComponent<StageSlotDataController>();
		}

		if (!GetComponent<SlotSpinSystemController>())
		{
			gameObject.AddComponent<SlotSpinSystemController>();
		}

		if (!GetComponent<BonusGameController>())
		{
			gameObject.AddComponent<BonusGameController>();
		}

		if (popupAllinController == null)
		{
			popupAllinController = CommonUtils<PopupAllinController>.FindOneFromAllObject();
		}
		if (popupShopController == null)
		{
			popupShopController = CommonUtils<PopupShopController>.FindOneFromAllObject();
		}
		if (onceAgainPopupView == null)
		{
			onceAgainPopupView = CommonUtils<OnceAgainPopupView>.FindOneFromAllObject();
		}
		if (notEnoughCoinsPopupView == null)
		{
			notEnoughCoinsPopupView = CommonUtils<NotEnoughCoinsPopupView>.FindOneFromAllObject();
		}
		if (stageProductPopupController == null)
		{
			stageProductPopupController = CommonUtils<StageProductPopupController>.FindOneFromAllObject();
		}
		if (randomGameView == null)
		{
			randomGameView = CommonUtils<RandomGameView>.FindOneFromAllObject();
		}
	}

	/// <summary>
	/// OnEnable and OnDisable pair their subscriptions, so a disabled stage stops receiving bet,
	/// bonus-finish and character events.
	/// </summary>
	public void OnEnable()
	{
		BettingController.OnChangeBettingCoins += OnChangeBettingCoins;
		BonusGameSpinSystemController.OnFinishedBonusGame += OnFinishedBonusGame;
		MultiplyWildBonusGameSpinSystemController.OnFinishedBonusGame += OnFinishedBonusGame;

		CharacterTakeController.OnChangeNewCharacter += OnChangeNewCharacter;
	}

	public void OnDisable()
	{
		BettingController.OnChangeBettingCoins -= OnChangeBettingCoins;
		BonusGameSpinSystemController.OnFinishedBonusGame -= OnFinishedBonusGame;
		MultiplyWildBonusGameSpinSystemController.OnFinishedBonusGame -= OnFinishedBonusGame;

		CharacterTakeController.OnChangeNewCharacter -= OnChangeNewCharacter;

		// Tear-down runs in this order: the reels first, then the pooled symbols, and finally
		// OnStageDestroy for listeners.
		DestroyReelObjects();

		DestroySymbolObjectsPool();

		if (OnStageDestroy != null)
			OnStageDestroy.Invoke();
	}

	public void InitializeReelObjects()
	{
		// GetComponentsInChildren returns only active ReelControllers by default; each one is
		// appended to reelEntities, which InterruptSpin walks.
		ReelController[] reelComponents = gameObject.GetComponentsInChildren<ReelController>();
		if (reelComponents != null)
		{
			foreach (ReelController reel in reelComponents)
			{
				reelEntities.Add(reel);
				reel.Initialize();
			}
		}
	}

	public void DestroyReelObjects()
	{
		ReelController[] reelComponents = gameObject.GetComponentsInChildren<ReelController>();
		if (reelComponents != null)
		{
			foreach (ReelController reel in reelComponents)
			{
				reel.Destroy();
			}
		}
	}


	/// <summary>
	/// The total bet is limitMatchLineNumber × bet; for example, 20 lines at 100 coins shows 2,000.
	/// </summary>
	void OnChangeBettingCoins(int bettingCoins)
	{
		currentBetCoins = bettingCoins;

		BalanceController.instance.SetTotalBetText(commonConfiguration.limitMatchLineNumber * currentBetCoins);
		BalanceController.instance.SetBetText(currentBetCoins);
	}

	/// <summary>
	/// Updates only the stored bet and the total-bet text; the per-line bet text is left unchanged.
	/// </summary>
	public void ChangeBettingCoinsAutoMaxBet(int bettingCoins)
	{
		currentBetCoins = bettingCoins;

		BalanceController.instance.SetTotalBetText(commonConfiguration.limitMatchLineNumber * currentBetCoins);
	}

	/// <summary>
	/// Stores the bonus result and then runs the end-of-spin chain, where the non-null result
	/// selects a bonus-total branch.
	/// </summary>
	void OnFinishedBonusGame(BonusGameResult result)
	{
		bonusGameResult = result;
		StartCoroutine(CheckPopupOnSpinEnded());
	}

	void OnChangeNewCharacter(EnumCharacterType characterType)
	{
		LogManager.D("OnChangeNewCharacter, characterType : " + characterType);

		OwnCharacterView.instance.Reset();
	}
	#region SpinProcesses
	/// <summary>
	/// Acts by state: READY starts a spin, SPINNING stops the reels early, and SPIN_RESULT only
	/// clears the result effects, so a new spin needs another call once the state is READY again.
	/// </summary>
	public void Spin(SlotSpinGenerateConfiguration configuration = null)
	{
		BalanceController.instance.ClearNonActionCount();

		switch (currentSlotState)
		{
			case SlotState.READY:
				EffectOffActiveSymbols();
				StartSpin(configuration);
				break;

			case SlotState.SPINNING:
				InterruptSpin();
				break;

			case SlotState.SPIN_RESULT:
				LogManager.D(this, "Stop Show Result");
				EffectOffActiveSymbols();
				break;
		}
	}

	/// <summary>
	/// Fires once per matching entry in reelIndices, so an index listed twice fires twice; nothing
	/// fires when there are no subscribers.
	/// </summary>
	public void CallOnBonusableEffect(int nextReelIndex)
	{
		if (OnBonusableEffect != null)
		{
			for (int i = 0; i < bonusableConfiguration.reelIndices.Length; i++)
			{
				if (nextReelIndex == bonusableConfiguration.reelIndices[i])
				{
					if (LogManager.EnableDebugLog)
					{
						LogManager.D(this, "Start Bonusable Reel Effect");
					}
					OnBonusableEffect(nextReelIndex);
				}
			}
		}
	}

	public void CallOnSpinStop()
	{
		if (OnSpinStop != null)
		{
			OnSpinStop();
		}
	}

	public void CallOnStartBonusMatchEffect(BonusMatchResult bonusMatchResult)
	{
		if (OnStartBonusSymbolMatchEffect != null)
		{
			OnStartBonusSymbolMatchEffect(bonusMatchResult);
		}
	}

	public void CallOnStartMatchLineEffect(NormalMatchLineResult normalMatchLineResult)
	{
		if (OnStartEachLineMatchEffect != null)
		{
			OnStartEachLineMatchEffect(normalMatchLineResult);
		}
	}

	public void CallOnSpinBegin(EnumStripType stripType)
	{
		if (OnSpinBegin != null)
		{
			OnSpinBegin(stripType);
		}
	}

	/// <summary>
	/// After half a second, Spin starts a new spin only if the state is still READY at that moment.
	/// </summary>
	IEnumerator AutoSpin(SlotSpinGenerateConfiguration configuration = null)
	{
		yield return new WaitForSeconds(0.5f);

		Spin(configuration);
	}

	public void SetAutoSpin(bool onAutoSpin)
	{
		this.onAutoSpin = onAutoSpin;
	}



	/// <summary>
	/// Returns the first configuration whose strip type matches, or null when none does.
	/// </summary>
	public ReelSpinningConfiguration GetReelSpinningConfiguration(EnumStripType stripType)
	{
		for (int i = 0; i < spinningConfigurationList.Count; i++)
		{
			if (spinningConfigurationList[i].stripType == stripType)
			{
				return spinningConfigurationList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The state is stored before OnChangeSlotState fires, so listeners reading CurrentSlotState
	/// see the new value. Entering READY schedules AutoSpin when auto spin was active for this spin
	/// or a configuration was passed, which is how random-game configurations start the next spin.
	/// </summary>
	public void SetSlotState(SlotState changeSlotState, SlotSpinGenerateConfiguration configuration = null)
	{
		currentSlotState = changeSlotState;

		if (currentSlotState == SlotState.READY)
		{
			if (currentOnAutoSpin || configuration != null)
			{
				StartCoroutine(AutoSpin(configuration));
			}
		}

		if (OnChangeSlotState != null)
		{
			OnChangeSlotState(changeSlotState);
		}
	}

	/// <summary>
	/// A playing win animation is turned off; if none is playing, the line-by-line coroutine is
	/// stopped instead. Every effect view on every active symbol is then switched off.
	/// </summary>
	public void EffectOffActiveSymbols()
	{
		if (SlotWinEffectController.instance.PlayingAnimation)
		{
			SlotWinEffectController.instance.EffectOff();
		}
		else if (currentSlotEffectCoroutine != null)
		{
			StopCoroutine(currentSlotEffectCoroutine);
		}

		if (currentDictAllActiveSymbols != null)
		{
			foreach (KeyValuePair<int, List<GameObject>> pair in currentDictAllActiveSymbols)
			{
				for (int i = 0; i < pair.Value.Count; i++)
				{
					GameObject symbolObject = pair.Value[i];
					ISymbolEffectView[] symbolEffectView = symbolObject.GetComponents<ISymbolEffectView>();
					if (symbolEffectView != null)
					{
						for (int j = 0; j < symbolEffectView.Length; j++)
						{
							symbolEffectView[j].EffectOff();
						}
					}
				}
			}
		}
	}
	#endregion

	#region Popup PaymentType
	/// <summary>
	/// Requests an event payment type priced at 19.99 USD with no progress UI; the callback only
	/// stores and logs it for the not-enough-coins popup.
	/// </summary>
	void GetPaymentEntityNotEnoughCoins()
	{
		float usd = 19.99f;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((returnCode, obj) =>
								  {
									  paymentTypeEntity_NotEnoughCoins = (PaymentTypeEntity)obj;

									  LogManager.I("paymentTypeEntity_NotEnoughCoins : " + paymentTypeEntity_NotEnoughCoins.ToString());
								  });
		callback.isShowProgress = false;
		StartCoroutine(CommonService.instance.GetCodePaymentType(BuildSettings.platformTypeID, EnumPaymentType.Event, usd, callback));
	}

	/// <summary>
	/// Shows the stage product popup only when this stage's number is absent from the user's
	/// stagePaymentList. Entries are converted with int.Parse on their string form, so a
	/// non-numeric entry throws inside the callback.
	/// </summary>
	void GetPaymentEntityStage()
	{
		float usd = 14.99f;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((returnCode, obj) =>
								  {
									  paymentTypeEntity_Stage = (PaymentTypeEntity)obj;

									  LogManager.I("paymentTypeEntity_Stage : " + paymentTypeEntity_Stage.ToString());

									  List<object> objects = UserController.instance.UserModel.stagePaymentList;
									  List<int> stageList = new List<int>();
									  foreach (object stage in objects)
									  {
										  stageList.Add(int.Parse(stage.ToString()));
									  }
									  int stageNumber = commonConfiguration.stageNumber;

									  LogManager.I("list : " + ((objects == null) ? "null" : objects.Count.ToString()));
									  LogManager.I("stageList.Contains(stageNumber) : " + stageList.Contains(stageNumber));
									  LogManager.I("list.Contains(stageNumber) : " + objects.Contains(stageNumber));
									  if (stageProductPopupController != null && !stageList.Contains(stageNumber))
									  {
										  if (stageProductPopupController.GetProductPopupView() != null)
										  {
											  stageProductPopupController.GetProductPopupView().Show(paymentTypeEntity_Stage, stageNumber);
										  }
									  }
								  });

		StartCoroutine(CommonService.instance.GetCodePaymentTypeStage(BuildSettings.platformTypeID, EnumPaymentType.Default, usd, callback));
	}
	#endregion

	#region Netwok about
	/// <summary>
	/// Example: with 20 lines, a bet of 100 and a balance of 1,500, the total is 2,000 and the
	/// floor is 20 × 10 = 200; 1,500 lies between them, so this returns true. A balance of 150 is
	/// not above 200, so the flag stays false and CheckAvailbleSpin handles the shortfall. Once the
	/// flag is true, every later call returns true at once.
	/// </summary>
	bool CheckBetCoinsDown()
	{
		if (isBetCoinsDown)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D("CheckBetCoinsDown isBetCoinsDown[1] : " + isBetCoinsDown);
			}
			return isBetCoinsDown;
		}

		long balanceCoins = UserController.instance.GetCoins();
		long betTotalCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;
		long minBetTotalCoins = commonConfiguration.limitMatchLineNumber * 10;

		if (LogManager.EnableDebugLog)
		{
			LogManager.D("CheckBetCoinsDown balanceCoins : " + balanceCoins);
			LogManager.D("CheckBetCoinsDown betTotalCoins : " + betTotalCoins);
			LogManager.D("CheckBetCoinsDown minBetTotalCoins : " + minBetTotalCoins);
		}
		if (balanceCoins < betTotalCoins && balanceCoins > minBetTotalCoins)
		{
			isBetCoinsDown = true;
		}
		if (LogManager.EnableDebugLog)
		{
			LogManager.D("CheckBetCoinsDown isBetCoinsDown[2] : " + isBetCoinsDown);
		}
		return isBetCoinsDown;
	}

	/// <summary>
	/// When the balance cannot cover the total bet, the bet list is walked from its last entry to
	/// its first. The first entry that is smaller than the current bet and that the balance covers
	/// becomes the new bet and is written to the user model, with isMaxBet cleared. Example with
	/// entries 10, 50, 100, 500, 20 lines, a bet of 100 and a balance of 1,500: 500 and 100 are
	/// skipped, and 50 costs 1,000, so it is taken.
	/// </summary>
	bool CheckAvailbleSpin()
	{
		long balanceCoins = UserController.instance.GetCoins();
		long betTotalCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;
		if (LogManager.EnableDebugLog)
		{
			LogManager.D("commonConfiguration.limitMatchLineNumber : " + commonConfiguration.limitMatchLineNumber);
			LogManager.D("currentBetCoins : " + currentBetCoins);
			LogManager.D("betTotalCoins : " + betTotalCoins);
			LogManager.D("balanceCoins : " + balanceCoins);
		}

		if (balanceCoins < betTotalCoins)
		{
			List<BetCoinsEntity> list = LocalDataService.GetInstance().GetBetCoinsEntityList();
			BetCoinsEntity betCoinsEntity = null;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				betCoinsEntity = list[i];
				if (currentBetCoins > betCoinsEntity.Coins)
				{
					if (balanceCoins >= commonConfiguration.limitMatchLineNumber * betCoinsEntity.Coins)
					{
						currentBetCoins = betCoinsEntity.Coins;

						UserController.instance.UserModel.betCoins = currentBetCoins;
						UserController.instance.UserModel.isMaxBet = false;

						OnChangeBettingCoins(currentBetCoins);
						break;
					}
				}
			}
		}

		betTotalCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;
		if (LogManager.EnableDebugLog)
		{
			LogManager.D("commonConfiguration.limitMatchLineNumber : " + commonConfiguration.limitMatchLineNumber);
			LogManager.D("currentBetCoins : " + currentBetCoins);
			LogManager.D("betTotalCoins : " + betTotalCoins);
			LogManager.D("balanceCoins : " + balanceCoins);
		}

		// If no lower bet fits, the total is unchanged, and this branch shows the low-balance
		// alert. An exception from the alert is only logged, and the spin is still refused.
		if (balanceCoins < betTotalCoins)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D("CheckAvailbleSpin : false");
			}

			try
			{
				AlertUtils alertUtils = AlertUtils.instance;
				alertUtils.SetOnClickCallback(AlertType.Exit, Messages.MSG_BALANCE_LOW, (index, obj) =>
				{
					if (LogManager.EnableDebugLog)
					{
						LogManager.D("AlertUtils callback index : " + index);
						LogManager.D("AlertUtils callback todayAllInBonusCount : " + todayAllInBonusCount);
						LogManager.O("popupAllinController", popupAllinController);
						LogManager.O("popupShopController", popupShopController);
					}

					// Counts below 1, which include the unfetched -1, offer the all-in bonus popup
					// and reset the count so that it is fetched again; a positive count opens the
					// shop instead.
					if (todayAllInBonusCount < 1 && popupAllinController != null)
					{
						todayAllInBonusCount = -1;

						popupAllinController.ShowDataBinding(() => { });
					}
					else if (todayAllInBonusCount > 0 && popupShopController != null)
					{
						popupShopController.Show(() => { });
					}
				});
				alertUtils.SetButtonOnlyOne();
				alertUtils.Show();
			}
			catch (Exception e)
			{
				LogManager.D("e : " + e.ToString());
			}
			return false;
		}

		return true;
	}

	/// <summary>
	/// Runs a frame later. When the server's latest device token is non-empty and differs from this
	/// device's unique identifier, isLoginDuplicate is set and the next StartSpin is refused;
	/// non-OK replies and empty identifiers leave the flag as it was.
	/// </summary>
	IEnumerator CheckDeviceToken()
	{
		yield return null;

		if (UserService.instance == null)
			yield break;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((returnCode, obj) =>
								  {
									  LogManager.D("userService.GetLastestDeviceToken, returnCode : " + returnCode);

									  if (returnCode == CompleteCallback.OK)
									  {
										  UserDeviceModel userDeviceModel = (UserDeviceModel)obj;

										  if (userDeviceModel != null && !string.IsNullOrEmpty(userDeviceModel.deviceToken))
										  {
											  if (!string.IsNullOrEmpty(UnityEngine.SystemInfo.deviceUniqueIdentifier))
											  {
												  if (!userDeviceModel.deviceToken.Equals(UnityEngine.SystemInfo.deviceUniqueIdentifier))
												  {
													  isLoginDuplicate = true;
												  }
											  }
										  }

										  LogManager.D("isLoginDuplicate : " + isLoginDuplicate);
									  }
								  });

		StartCoroutine(UserService.instance.GetLastestDeviceToken(false, callback));
	}

	/// <summary>
	/// Skips the request once the count is known; otherwise the callback stores the server's count
	/// cast to int.
	/// </summary>
	IEnumerator CheckBalanceAllinCount()
	{
		yield return null;

		if (LogManager.EnableDebugLog)
		{
			LogManager.D("CheckBalanceAllinCount, todayAllInBonusCount : " + todayAllInBonusCount);
		}

		if (todayAllInBonusCount != -1)
		{
			yield break;
		}

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((returnCode, obj) =>
								  {
									  todayAllInBonusCount = (int)obj;

									  if (LogManager.EnableDebugLog)
									  {
										  LogManager.D("userService.GetCountOfTodayBonus, returnCode : " + returnCode);
										  LogManager.D("userService.GetCountOfTodayBonus, todayAllInBonusCount : " + todayAllInBonusCount);
									  }
								  });

		StartCoroutine(UserService.instance.GetCountOfTodayBonus(false, BonusType.AllInBonus, callback));
	}

	/// <summary>
	/// When the flag is set and UserService exists, shows a one-button alert whose callback logs
	/// out and then loads the login scene. The flag is returned either way, so spins stay blocked.
	/// </summary>
	bool CheckLoginDuplicate()
	{
		if (isLoginDuplicate)
		{
			if (UserService.instance != null)
			{
				AlertUtils alertUtils = AlertUtils.instance;
				alertUtils.SetOnClickCallback(AlertType.Exit, Messages.MSG_LOGIN_DUPLICATE, (int index, object obj) =>
											  {
												  LogManager.D("AlertUtils callback index : " + index);
												  StartCoroutine(UserService.instance.LogoutCoroutine(() => {
																													  LoadingController.instance.SimpleGO(EnumSceneType.NONE, EnumSceneType.LOGIN);
											  }));
											  });
				alertUtils.SetButtonOnlyOne();
				alertUtils.Show();
			}
		}
		return isLoginDuplicate;
	}
	#endregion

	/// <summary>
	/// The first popup whose CheckPopupClose returns true ends the call, so each Escape press
	/// handles one popup. The leave dialog opens only when no popup responds, and only a YES answer
	/// sets exiting and loads the lobby.
	/// </summary>
	public void PopupShowExit()
	{
		if (popupOnOffList != null && popupOnOffList.Count > 0)
		{
			foreach (PopupOnOff popup in popupOnOffList)
			{
				if (popup.CheckPopupClose())
				{
					return;
				}
			}
		}

		AlertUtils alertUtils = AlertUtils.instance;
		alertUtils.SetOnClickCallback(AlertType.Exit, Messages.MSG_OUT_STAGE, (int index, object obj) =>
									  {
										  LogManager.D("AlertUtils callback index : " + index);
										  if (index == AlertUtils.YES)
										  {
											  exiting = true;
											  LoadingController.instance.SimpleGO(SceneTypeHelper.GetEnumSceneType(commonConfiguration.stageNumber), EnumSceneType.LOBBY);
										  }
									  });

		alertUtils.Show();
	}

	/// <summary>
	/// Runs in this order: the duplicate-login guard, the periodic device-token check, the all-in
	/// count fetch, then charging and generation. The auto-spin choice is captured here, and
	/// interrupted and bonusGameResult are cleared for the new spin.
	/// </summary>
	private void StartSpin(SlotSpinGenerateConfiguration configuration = null)
	{
		if (CheckLoginDuplicate())
		{
			return;
		}

		if (currentSpinCount % 30 == 0)
		{
			StartCoroutine(CheckDeviceToken());
		}

		StartCoroutine(CheckBalanceAllinCount());

		currentOnAutoSpin = onAutoSpin;
		interrupted = false;
		bonusGameResult = null;

		FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(commonConfiguration.stageNumber);
		long useCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;

		// Without a free-spin entry, the bet is charged and the spin is counted. If the previous
		// spin was MULTIPLY_WILD, nothing is charged and the previous slotSpinEntity is spun
		// again.
		if (freeSpinEntity == null)
		{
			if (slotSpinEntity == null || slotSpinEntity.ReelStripRateModel.StripType != EnumStripType.MULTIPLY_WILD)
			{
				// The not-enough-coins popup comes first but appears only once; after that,
				// CheckAvailbleSpin may lower the bet or refuse the spin. Both refusals re-enable
				// the buttons before returning.
				if (CheckBetCoinsDown() && !isShowNotEnoughPopup)
				{
					if (LogManager.EnableDebugLog)
					{
						LogManager.D("CheckBetCoinsDown isBetCoinsDown[3] : " + isBetCoinsDown);
					}
					isShowNotEnoughPopup = true;
					notEnoughCoinsPopupView.Show(paymentTypeEntity_NotEnoughCoins);
					StageButtonView.instance.EnableAllButtons();
					return;
				}

				if (!CheckAvailbleSpin())
				{
					StageButtonView.instance.EnableAllButtons();
					return;
				}

				slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity(configuration);

				// Recomputed because CheckAvailbleSpin may have lowered currentBetCoins.
				useCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;

				UserController.instance.IncrementSpin();

				UserController.instance.DecrementCoins(useCoins);
				BalanceController.instance.SetBalanceText(UserController.instance.GetCoins());
			}
		}
		else
		{
			// On the free-spin path no coins are deducted, and a default configuration is built
			// when none was passed.
			if (configuration == null)
				configuration = new SlotSpinGenerateConfiguration(false, true, false);
			slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity(configuration);
			useCoins = commonConfiguration.limitMatchLineNumber * currentBetCoins;
		}

		SetSlotState(SlotState.SPINNING);
		if (OnSpinBegin != null)
			OnSpinBegin(slotSpinEntity.ReelStripRateModel.StripType);

		#region 사용된 코인 Xp에 적용
		// Experience equals the total bet and is added on every spin path, including free spins
		// where no coins were taken.
		UserController.instance.AddExp(useCoins);

		if (LevelUpController.instance != null)
		{
			StartCoroutine(LevelUpController.instance.SetDataBinding_Character());
		}
		#endregion

		// The counter rises only after the spin process starts, so refused spins are not counted.
		SlotSpinSystemController.instance.StartSpinProcess(slotSpinEntity);
		currentSpinCount++;
	}

	/// <summary>
	/// Marks the spin as interrupted, asks each reel to stop, and then raises OnSpinInterrupted.
	/// </summary>
	private void InterruptSpin()
	{
		interrupted = true;

		for (int i = 0; i < reelEntities.Count; i++)
		{
			reelEntities[i].GetComponent<ReelController>().SpinInterrupt();
		}

		if (OnSpinInterrupted != null)
		{
			OnSpinInterrupted();
		}
	}
	#region Shuffle Symbol Index
	/// <summary>
	/// Builds 100 random symbol IDs from the pool keys after dropping IDs above 60; if no IDs
	/// remain, the array keeps its previous contents.
	/// </summary>
	private void InitializeRandomStrip()
	{
		List<int> symbolIDs = new List<int>(symbolObjectsPool.Keys);

		for (int i = symbolIDs.Count - 1; i >= 0; i--)
		{
			if (symbolIDs[i] > 60)
			{
				symbolIDs.RemoveAt(i);
			}
		}
		if (symbolIDs.Count > 0)
		{
			for (int i = 0; i < 100; i++)
			{
				randomIndices[i] = symbolIDs[RNGController.GetRandomRange(0, symbolIDs.Count - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM)];
			}
		}
	}
	#endregion

	/// <summary>
	/// On exit, the state returns to READY with auto spin off and nothing is credited. With a win,
	/// coins and win points are added and saved, the win effect starts without being awaited, and
	/// the all-match symbols play to completion; a bonus match then hands over to the bonus game
	/// and ends here, and otherwise the end-of-spin chain starts. Without a win, either the bonus
	/// game or the chain follows.
	/// </summary>
	public IEnumerator ShowSpinResult(SlotSpinResultEntity slotSpinResult, Dictionary<int, List<GameObject>> dictActiveSymbols)
	{
		if (exiting)
		{
			onAutoSpin = false;
			currentOnAutoSpin = false;
			SetSlotState(SlotState.READY);
			yield break;
		}
		SetSlotState(SlotState.SPIN_RESULT);

		currentSlotEffectCoroutine = null;
		currentDictAllActiveSymbols = dictActiveSymbols;

		if (LogManager.EnableDebugLog)
		{
			LogManager.D("Show Slot Spin Result");
		}

		//구글분석에 당첨 결과 전송
		StartCoroutine(SubmitGoogleAnalystics(slotSpinResult));

		if (slotSpinResult.TotalWinCoins > 0)
		{
			UserController.instance.IncrementCoins(slotSpinResult.TotalWinCoins);
			UserController.instance.IncremnetWinPoint(slotSpinResult.TotalWinCoins);

			UserController.instance.SaveUserInfo();

			StartCoroutine(ShowWinEffect(slotSpinResult.TotalWinCoins));

			if (LogManager.EnableDebugLog)
				LogManager.D(this, "Show All Match Symbol.");

			yield return StartCoroutine(SymbolsEffectController.instance.ShowAllMatchSymbolEffect(slotSpinResult.AllNormalMatchSymbolList, dictActiveSymbols));

			if (slotSpinResult.BonusMatch != null)
			{
				yield return StartCoroutine(BonusGameController.instance.StartBonusGame(slotSpinResult, dictActiveSymbols));
				yield break;
			}

			if (currentOnAutoSpin == false)
			{
				if (LogManager.EnableDebugLog)
					LogManager.D(this, "Show Each Line Match");

				// The line-by-line replay runs only outside auto spin; it is stored so that
				// EffectOffActiveSymbols can stop it.
				currentSlotEffectCoroutine = StartCoroutine(SymbolsEffectController.instance.ShowMatchLineSymbolEffect(slotSpinResult.NormalMatchList, dictActiveSymbols));
			}

			StartCoroutine(CheckPopupOnSpinEnded());
		}
		else
		{
			UserController.instance.SaveUserInfo();

			if (slotSpinResult.BonusMatch != null)
			{
				yield return StartCoroutine(BonusGameController.instance.StartBonusGame(slotSpinResult, dictActiveSymbols));
			}
			else
			{
				StartCoroutine(CheckPopupOnSpinEnded());
			}
		}

		yield break;
	}

	/// <summary>
	/// The thresholds scale with the spin's stake. Example: 20 lines, a bet of 100, a big multiple
	/// of 10 and an ultra multiple of 30 give thresholds of 20,000 and 60,000; a win of 25,000
	/// plays the big effect, 70,000 plays the ultra effect, and 5,000 plays the normal effect only
	/// when showNormalWinEffect is true. When any effect starts, the stop button appears after one
	/// second.
	/// </summary>
	public IEnumerator ShowWinEffect(long totalWinCoins, bool showNormalWinEffect = true)
	{
		EffectOffActiveSymbols();

		int compareBigWinEffectMultifly = slotSpinEntity.BetLines * slotSpinEntity.BetCoins * commonConfiguration.multipleBigWinEffect;
		int compareUltraWinEffectMultifly = slotSpinEntity.BetLines * slotSpinEntity.BetCoins * commonConfiguration.multipleUltraWinEffect;

		bool showingWinEffect = false;

		if (totalWinCoins >= compareBigWinEffectMultifly && totalWinCoins < compareUltraWinEffectMultifly)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D(this, "Show Big Win Effect Result : " + totalWinCoins);
			}

			StartCoroutine(SlotWinEffectController.instance.OnBigWinEffect(currentOnAutoSpin, totalWinCoins));
			showingWinEffect = true;
		}
		else if (totalWinCoins >= compareUltraWinEffectMultifly)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D(this, "Show Ultra Win Effect Result : " + totalWinCoins);
			}

			StartCoroutine(SlotWinEffectController.instance.OnUltraWinEffect(currentOnAutoSpin, totalWinCoins));
			showingWinEffect = true;
		}
		else
		{
			if (showNormalWinEffect)
			{
				if (LogManager.EnableDebugLog)
				{
					LogManager.D(this, "Show Normal Win Effect Result : " + totalWinCoins);
				}

				StartCoroutine(SlotWinEffectController.instance.OnWinEffect(currentOnAutoSpin, totalWinCoins));
				showingWinEffect = true;
			}
		}

		if (showingWinEffect)
		{
			StartCoroutine(WaitForAction(1.0f, () =>
			{
				StageButtonView.instance.ShowStopButton();
			}));
		}

		yield break;
	}

	/// <summary>
	/// Walks the post-spin steps in order and waits on each view before moving on: a final boss
	/// result; a free-spin or bonus total chosen by the stage's bonus game type; a level-up; then,
	/// for normal strips, a random-box or level-up random game. It ends by setting READY and passes
	/// any random-game configuration so that the next spin starts with it.
	/// </summary>
	public IEnumerator CheckPopupOnSpinEnded()
	{
		if (exiting)
		{
			onAutoSpin = false;
			currentOnAutoSpin = false;
			SetSlotState(SlotState.READY);
			yield break;
		}

		if (BossSpinSystemController.instance.CheckLastBossGameAndShowResult())
		{
			TotalWinView.instance.Hide();
			if (ReelBGView.instance != null)
			{
				ReelBGView.instance.Reset();
			}
			while (BossSystemResultView.instance.gameObject.activeSelf)
			{
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);

			StartCoroutine(ShowWinEffect(BossSpinSystemController.instance.TotalWinCoins, false));

			// The effect type is read right after the effect starts, before the wait below ends
			// the animation.
			SlotWinEffectController.EFFECT_TYPE effectType = SlotWinEffectController.instance.CurrentEffectType;

			while (SlotWinEffectController.instance.PlayingAnimation)
			{
				yield return null;
			}

			if (effectType == SlotWinEffectController.EFFECT_TYPE.ULTRA_WIN)
			{
				// The character-take view opens only after an ultra win on stage 2, or on stage 3
				// when BuildSettings.isGetBoomer is set, and only if the user lacks that
				// character; the chain then waits until the view closes.
				if (commonConfiguration.stageNumber == 2 || (commonConfiguration.stageNumber == 3 && BuildSettings.instance.isGetBoomer))
				{
					if (characterTakeController != null && !UserController.instance.IsExistCharacter(characterTakeController.characterType))
					{
						characterTakeController.gameObject.SetActive(true);

						while (characterTakeController.gameObject.activeSelf)
						{
							yield return null;
						}
					}
				}
			}

			yield return StartCoroutine(CheckOnceAgain(EnumStripType.BOSS, BossSpinSystemController.instance.TotalWinCoins));
		}

		if (commonConfiguration.bonusGameType == EnumBonusGameType.FREE_SPIN)
		{
			if (FreeSpinSystemController.instance != null &&
				FreeSpinSystemController.instance.CheckLastFreeSpinAndShowResult())
			{
				TotalWinView.instance.Hide();
				if (ReelBGView.instance != null)
				{
					ReelBGView.instance.Reset();
				}
				while (FreeSpinSystemResultView.instance.gameObject.activeSelf)
				{
					yield return null;
				}

				yield return new WaitForSeconds(0.5f);

				StartCoroutine(ShowWinEffect(FreeSpinSystemController.instance.TotalWinCoins, false));

				while (SlotWinEffectController.instance.PlayingAnimation)
				{
					yield return null;
				}

				ReelStripRateController.instance.Clear();

				yield return StartCoroutine(CheckOnceAgain(EnumStripType.FREE_SPIN, FreeSpinSystemController.instance.TotalWinCoins));
			}
		}
		else if (commonConfiguration.bonusGameType == EnumBonusGameType.MULTIPLY_WILD)
		{
			if (bonusGameResult != null)
			{
				if (ReelBGView.instance != null)
				{
					ReelBGView.instance.Reset();
				}

				StageSoundController.instance.SoundOff = false;
				SetSlotState(SlotState.SPIN_RESULT);
				EffectOffActiveSymbols();

				StartCoroutine(ShowWinEffect(bonusGameResult.TotalCoins, false));

				while (SlotWinEffectController.instance.PlayingAnimation)
				{
					yield return null;
				}

				ReelStripRateController.instance.Clear();

				yield return StartCoroutine(CheckOnceAgain(EnumStripType.MULTIPLY_WILD, bonusGameResult.TotalCoins));
			}
		}
		else if (bonusGameResult != null)
		{
			// Stages with other bonus types show a finished bonus game's total the same way, but
			// without resetting the reel background.
			StageSoundController.instance.SoundOff = false;
			SetSlotState(SlotState.SPIN_RESULT);

			StartCoroutine(ShowWinEffect(bonusGameResult.TotalCoins, false));

			while (SlotWinEffectController.instance.PlayingAnimation)
			{
				yield return null;
			}

			ReelStripRateController.instance.Clear();

			yield return StartCoroutine(CheckOnceAgain(EnumStripType.BONUS_GAME, bonusGameResult.TotalCoins));
		}

		#region LevelUp
		// When the user levels up, the chain waits two seconds and then until the level-up layer
		// closes; the flag lets a level-up start a random game below.
		bool currentLevelUp = false;
		if (LevelUpController.instance.CheckUserLevelUp())
		{
			currentLevelUp = true;

			yield return new WaitForSeconds(2f);

			while (LevelUpController.instance.objLevelUpLayer.activeSelf)
			{
				yield return null;
			}
		}
		#endregion

		SlotSpinGenerateConfiguration generateConfiguration = null;
		if (StripTypeHelper.IsNormalStrip(slotSpinEntity.ReelStripRateModel.StripType))
		{
			bool forceRun = false;

			// A random-box symbol on any reel takes precedence over a level-up game; forceRun is
			// always false here, so only the strip scan decides.
			if (CheckRandomBox(forceRun))
			{
				StageButtonView.instance.DisableStopButton();
				EffectOffActiveSymbols();

				yield return StartCoroutine(SymbolsEffectController.instance.ShowRandomBoxEffect(currentDictAllActiveSymbols));

				randomGameView.Show();

				while (randomGameView.IsActive())
				{
					yield return null;
				}

				// NONE means no game was chosen, so no configuration is carried over.
				if (randomGameView.SelectedRandomGameType != EnumRandomGameType.NONE)
				{
					yield return StartCoroutine(RandomGameController.instance.StartRandomGame(RandomGameView.instance.SelectedRandomGameType));

					generateConfiguration = RandomGameController.instance.GenerateConfiguration;

					randomGameView.Reset();
				}
			}
			else if (currentLevelUp)
			{
				EnumRandomGameType randomGameType = LevelUpBonusGameDataController.instance.LaunchBonusRandomGame(UserController.instance.CurrentLevelEntity.ID);
				if (randomGameType != EnumRandomGameType.NONE)
				{
					yield return StartCoroutine(RandomGameController.instance.StartRandomGame(randomGameType));

					generateConfiguration = RandomGameController.instance.GenerateConfiguration;
				}
			}
		}

		StageButtonView.instance.InitializeButtons(slotSpinEntity.ReelStripRateModel.StripType);

		// Buttons are set for the finished strip type before the state returns to READY.
		SetSlotState(SlotState.READY, generateConfiguration);

		// A paid retry is consumed here. A boss strip spins again at once with the boss strip
		// forced, while bonus-type strips are relabelled CHANCE_ORANGE and the bonus game restarts
		// with no spin data.
		if (UserController.instance.SpinOnceAgainByPaid)
		{
			UserController.instance.SpinOnceAgainByPaid = false;

			switch (slotSpinEntity.ReelStripRateModel.StripType)
			{
				case EnumStripType.BOSS:
					generateConfiguration = new SlotSpinGenerateConfiguration();
					generateConfiguration.SetChangeReelStrip(EnumStripType.BOSS);
					StartSpin(generateConfiguration);
					break;
				case EnumStripType.BONUS_GAME:
				case EnumStripType.FREE_SPIN:
				case EnumStripType.MULTIPLY_WILD:
					if (slotSpinEntity == null)
					{
						slotSpinEntity = new SlotSpinEntity();
						slotSpinEntity.ReelStripRateModel = new ReelStripRateModel(EnumStripType.CHANCE_ORANGE, 0, 0, 0, 0, 0);
					}
					else
					{
						slotSpinEntity.ReelStripRateModel.StripType = EnumStripType.CHANCE_ORANGE;
					}
					yield return StartCoroutine(BonusGameController.instance.StartBonusGame(null, null));
					break;
				default:
					break;
			}
		}
		#region Chaning spin generate mode after show win
		else if (slotSpinEntity.ReelStripRateModel.StripType == EnumStripType.MULTIPLY_WILD)
		{
			// Clearing MULTIPLY_WILD lets the next StartSpin charge and generate normally instead
			// of reusing this spin.
			slotSpinEntity.ReelStripRateModel.StripType = EnumStripType.NONE;
		}
		#endregion

		yield break;
	}

	/// <summary>
	/// Does nothing unless the popup and the payment service exist. After one second it picks a
	/// price from the win: no win gives 0.99 USD, and a win below the big-win threshold gives 2.99
	/// USD. It then waits for the payment callback, shows the matching popup and waits for
	/// PopupClosed. Example: with a threshold of 20,000, a win of 5,000 selects the under-big-win
	/// offer, and a win of 20,000 or more shows neither popup.
	/// </summary>
	private IEnumerator CheckOnceAgain(EnumStripType stripType, long totalWinCoins)
	{
		if (onceAgainPopupView != null && CommonService.instance != null)
		{
			yield return new WaitForSeconds(1f);

			PaymentTypeEntity paymentTypeEntity = null;

			int compareBigWinEffectMultifly = slotSpinEntity.BetLines * slotSpinEntity.BetCoins * commonConfiguration.multipleBigWinEffect;

			OnceAgainPopupView.POPUP_TYPE popupType = OnceAgainPopupView.POPUP_TYPE.NOTHING;
			if (totalWinCoins == 0)
			{
				popupType = OnceAgainPopupView.POPUP_TYPE.NOTHING;
			}
			else if (totalWinCoins < compareBigWinEffectMultifly)
			{
				popupType = OnceAgainPopupView.POPUP_TYPE.UNDER_BIG_WIN;
			}

			float usd = 0.99f;
			string oneShotPayType = string.Empty;
			switch (popupType)
			{
				case OnceAgainPopupView.POPUP_TYPE.NOTHING:
					usd = 0.99f;
					oneShotPayType = OneShotPayType.BONUS_GAME_NOTHING;
					break;
				case OnceAgainPopupView.POPUP_TYPE.UNDER_BIG_WIN:
					usd = 2.99f;
					oneShotPayType = OneShotPayType.BONUS_GAME_UNDER_BIG_WIN;
					break;
				default:
					break;
			}

			if (LogManager.EnableDebugLog)
			{
				LogManager.D("popupType : " + popupType + ", usd : " + usd);
			}

			CompleteCallback callback = new CompleteCallback();
			callback.SetParseCallback((returnCode, obj) =>
									  {
										  paymentTypeEntity = (PaymentTypeEntity)obj;
										  paymentTypeEntity.oneShotPayType = oneShotPayType;
										  LogManager.D("paymentTypeEntity : " + paymentTypeEntity.ToString());
									  });
			callback.isShowProgress = false;
			StartCoroutine(CommonService.instance.GetCodePaymentType(BuildSettings.platformTypeID, EnumPaymentType.OnShot, usd, callback));

			// This loop ends only after the callback assigns the entity.
			while (paymentTypeEntity == null)
			{
				yield return null;
			}

			if (totalWinCoins == 0)
			{
				onceAgainPopupView.Show(paymentTypeEntity, OnceAgainPopupView.POPUP_TYPE.NOTHING);
			}
			else if (totalWinCoins < compareBigWinEffectMultifly)
			{
				onceAgainPopupView.Show(paymentTypeEntity, OnceAgainPopupView.POPUP_TYPE.UNDER_BIG_WIN);
			}

			while (!onceAgainPopupView.PopupClosed)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Waits one frame, then reports the user, stage, win, per-line bet and total bet (bet × lines)
	/// to analytics; any exception is logged so that the result display continues.
	/// </summary>
	private IEnumerator SubmitGoogleAnalystics(SlotSpinResultEntity slotSpinResult)
	{
		yield return null;

		try
		{
			string userID = UserController.instance.UserModel.UserID;
			string nickName = UserController.instance.UserModel.nickName;
			int stageNumber = SlotController.instance.commonConfiguration.stageNumber;
			string winCoins = (slotSpinResult.TotalWinCoins).ToString();
			string betCoins = (slotSpinResult.BetCoins).ToString();
			string betTotalCoins = (slotSpinResult.BetCoins * slotSpinResult.BetLines).ToString();

			GoogleAnalytics.SubmitWinCoins(userID, nickName, stageNumber, winCoins, betCoins, betTotalCoins, slotSpinResult.ReelStripRateModel.StripType);
		}
		catch (Exception ex)
		{
			LogManager.E(this, ex.ToString());
		}

		yield break;
	}

	/// <summary>
	/// Returns true if any reel's calculated strip holds the random-box ID; the break only leaves
	/// the inner loop, so the remaining reels are still scanned.
	/// </summary>
	private bool CheckRandomBox(bool forced = false)
	{
		bool checkValue = false;

		if (forced)
		{
			return true;
		}

		for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++)
		{
			ReelSpinEntity reelSpinEntity = slotSpinEntity.ReelSpinEntities[i];

			for (int j = 0; j < reelSpinEntity.CalculateReelStrip.Length; j++)
			{
				if (reelSpinEntity.CalculateReelStrip[j] == symbolConfiguration.randomBoxSymbolsID)
				{
					checkValue = true;
					break;
				}
			}
		}

		return checkValue;
	}
	#region Getter, Setter
	/// <summary>
	/// The setter stores the bet without refreshing the bet texts or the user model.
	/// </summary>
	public int CurrentBetCoins
	{
		get { return currentBetCoins; }
		set { currentBetCoins = value; }
	}

	public List<ReelController> ReelEntities
	{
		get { return reelEntities; }
	}

	public SlotState CurrentSlotState
	{
		get { return currentSlotState; }
	}

	public SlotSpinEntity SlotSpinEntity
	{
		get { return slotSpinEntity; }
		set { slotSpinEntity = value; }
	}

	public int[] RandomIndices
	{
		get { return randomIndices; }
		set { randomIndices = value; }
	}

	public bool CurrentOnAutoSpin
	{
		get { return currentOnAutoSpin; }
		set { currentOnAutoSpin = value; }
	}

	public bool Exiting
	{
		get { return exiting; }
		set { exiting = value; }
	}

	public Dictionary<int, List<GameObject>> CurrentDictAllActiveSymbols
	{
		get { return currentDictAllActiveSymbols; }
		set { currentDictAllActiveSymbols = value; }
	}


	#endregion	

	#region Symbol objects pool
	/// <summary>
	/// Maps each symbol ID to a queue of inactive objects; InitializeSymbolObjectsPool fills it and
	/// DestroySymbolObjectsPool drains it.
	/// </summary>
	[HideInInspector]
	private Dictionary<int, Queue<GameObject>> symbolObjectsPool;

	/// <summary>
	/// Parent of every pooled object; destroying it also destroys any objects still under it.
	/// </summary>
	[HideInInspector]
	private GameObject poolContainer;

	/// <summary>
	/// Initializes the game object pool.
	/// </summary>
	public void InitializeSymbolObjectsPool()
	{
		poolContainer = new GameObject("_SymbolObjectsPool");
		poolContainer.transform.SetParent(transform);
		symbolObjectsPool = new Dictionary<int, Queue<GameObject>>();

		// Each creator returns early when its prefab is unset. IDs must be distinct across the
		// creators, because Dictionary.Add throws on a repeated key.
		CreateNormalSymbols();
		CreateWildSymbol();
		CreateBonusSymbol();

		CreateBossSymbol();
		CreateRandomBoxSymbol();
	}

	/// <summary>
	/// Builds one queue of symbolPoolSize objects per normal ID. symbolsTextureName is read at the
	/// same index, so it must be at least as long as normalSymbolsID; the normal ID equal to
	/// questionBoxSymbolsID is flagged as a question box.
	/// </summary>
	private void CreateNormalSymbols()
	{
		GameObject normalSymbolPrefab = symbolConfiguration.normalSymbolPrefab;
		if (normalSymbolPrefab == null)
			return;

		for (int j = 0; j < symbolConfiguration.normalSymbolsID.Length; j++)
		{
			Queue<GameObject> queue = new Queue<GameObject>();
			int symbolNumber = symbolConfiguration.normalSymbolsID[j];
			for (int i = 0; i < symbolPoolSize; i++)
			{
				GameObject symbolObject = (GameObject)Instantiate(normalSymbolPrefab);
				symbolObject.transform.SetParent(poolContainer.transform);
				// Each object stays active while its components are set up and is inactive once
				// queued.
				symbolObject.SetActive(true);

				SymbolEntity symbolEntity = InitializeSymbolEntity(symbolObject, symbolConfiguration.normalSymbolsID[j]);
				symbolEntity.StrTextureName = symbolConfiguration.symbolsTextureName[j];
				if (symbolConfiguration.normalSymbolsID[j] == symbolConfiguration.questionBoxSymbolsID)
				{
					symbolEntity.isQuestionBox = true;
				}
				InitializeSymbolController(symbolObject, symbolEntity);
				InitializeSymbolEfffectView(symbolObject, symbolEntity);
				symbolObject.SetActive(false);

				queue.Enqueue(symbolObject);
			}

			symbolObjectsPool.Add(symbolNumber, queue);
		}
	}

	private void CreateWildSymbol()
	{
		GameObject wildSymbolPrefab = symbolConfiguration.wildSymbolPrefab;
		if (wildSymbolPrefab == null)
			return;

		Queue<GameObject> queue = new Queue<GameObject>();
		int symbolNumber = symbolConfiguration.wildSymbolID;
		for (int i = 0; i < symbolPoolSize; i++)
		{
			GameObject symbolObject = (GameObject)Instantiate(wildSymbolPrefab);
			symbolObject.transform.SetParent(poolContainer.transform);
			symbolObject.SetActive(true);

			SymbolEntity symbolEntity = InitializeSymbolEntity(symbolObject, symbolConfiguration.wildSymbolID);
			// Records the wild ID in SymbolInformation; the value is the same on every pass.
			SymbolInformation.instance.WildSymbolID = symbolConfiguration.wildSymbolID;
			InitializeSymbolController(symbolObject, symbolEntity);
			InitializeSymbolEfffectView(symbolObject, symbolEntity);
			symbolObject.SetActive(false);

			queue.Enqueue(symbolObject);
		}

		symbolObjectsPool.Add(symbolNumber, queue);
	}

	private void CreateBonusSymbol()
	{
		GameObject bonusSymbolPrefab = symbolConfiguration.bonusSymbolPrefab;
		if (bonusSymbolPrefab == null)
			return;

		Queue<GameObject> queue = new Queue<GameObject>();
		int symbolNumber = symbolConfiguration.bonusSymbolID;
		for (int i = 0; i < symbolPoolSize; i++)
		{
			GameObject symbolObject = (GameObject)Instantiate(bonusSymbolPrefab);
			symbolObject.transform.SetParent(poolContainer.transform);
			symbolObject.SetActive(true);

			SymbolEntity symbolEntity = InitializeSymbolEntity(symbolObject, symbolConfiguration.bonusSymbolID);
			SymbolInformation.instance.BonusSymbolID = symbolConfiguration.bonusSymbolID;
			InitializeSymbolController(symbolObject, symbolEntity);
			InitializeSymbolEfffectView(symbolObject, symbolEntity);
			symbolObject.SetActive(false);

			queue.Enqueue(symbolObject);
		}

		symbolObjectsPool.Add(symbolNumber, queue);
	}

	private void CreateBossSymbol()
	{
		GameObject bossSymbolPrefab = symbolConfiguration.bossSymbolPrefab;
		if (bossSymbolPrefab == null)
			return;

		// Boss queues hold 5 objects each rather than symbolPoolSize, as does the random-box
		// queue; bossSymbolsTextureName is read at the same index as bossSymbolsID.
		for (int j = 0; j < symbolConfiguration.bossSymbolsID.Length; j++)
		{
			Queue<GameObject> queue = new Queue<GameObject>();
			int symbolNumber = symbolConfiguration.bossSymbolsID[j];
			string textureName = symbolConfiguration.bossSymbolsTextureName[j];

			SymbolInformation.instance.AddBossSymbolID(symbolNumber);

			for (int i = 0; i < 5; i++)
			{
				GameObject symbolObject = (GameObject)Instantiate(bossSymbolPrefab);
				symbolObject.transform.SetParent(poolContainer.transform);
				symbolObject.SetActive(true);

				SymbolEntity symbolEntity = InitializeSymbolEntity(symbolObject, symbolNumber);
				symbolEntity.StrTextureName = textureName;
				symbolEntity.isBossSymbols = true;
				InitializeSymbolController(symbolObject, symbolEntity);
				InitializeSymbolEfffectView(symbolObject, symbolEntity);
				symbolObject.SetActive(false);

				queue.Enqueue(symbolObject);
			}

			symbolObjectsPool.Add(symbolNumber, queue);
		}
	}

	private void CreateRandomBoxSymbol()
	{
		GameObject randomBoxSymbolPrefab = symbolConfiguration.randomBoxSymbolPrefab;
		if (randomBoxSymbolPrefab == null)
			return;

		Queue<GameObject> queue = new Queue<GameObject>();
		int symbolNumber = symbolConfiguration.randomBoxSymbolsID;
		string textureName = symbolConfiguration.randomBoxTextureName;

		for (int i = 0; i < 5; i++)
		{
			GameObject symbolObject = (GameObject)Instantiate(randomBoxSymbolPrefab);
			symbolObject.transform.SetParent(poolContainer.transform);
			symbolObject.SetActive(true);

			SymbolEntity symbolEntity = InitializeSymbolEntity(symbolObject, symbolNumber);
			InitializeSymbolController(symbolObject, symbolEntity);
			InitializeSymbolEfffectView(symbolObject, symbolEntity);
			symbolObject.SetActive(false);

			queue.Enqueue(symbolObject);
		}

		symbolObjectsPool.Add(symbolNumber, queue);
	}

	/// <summary>
	/// Reuses a SymbolEntity already on the prefab or adds one, then sets its symbol index.
	/// </summary>
	private SymbolEntity InitializeSymbolEntity(GameObject symbolObject, int symbolID)
	{
		SymbolEntity symbolEntity = symbolObject.GetComponent<SymbolEntity>();
		if (symbolEntity == null)
		{
			symbolEntity = symbolObject.AddComponent<SymbolEntity>();
		}
		symbolEntity.symbolIndex = symbolID;
		return symbolEntity;
	}

	/// <summary>
	/// Uses the same reuse-or-add pattern; the entity is assigned before Initialize runs.
	/// </summary>
	private void InitializeSymbolController(GameObject symbolObject, SymbolEntity symbolEntity)
	{
		SymbolController symbolController = symbolObject.GetComponent<SymbolController>();
		if (symbolController == null)
		{
			symbolController = symbolObject.AddComponent<SymbolController>();
		}
		symbolController.SymbolEntity = symbolEntity;
		symbolController.Initialize();
	}

	private void InitializeSymbolEfffectView(GameObject symbolObject, SymbolEntity symbolEntity)
	{
		SymbolEffectView effectView = symbolObject.GetComponent<SymbolEffectView>();
		if (effectView == null)
		{
			effectView = symbolObject.AddComponent<SymbolEffectView>();
		}
		effectView.SymbolEntity = symbolEntity;
		effectView.Initialize();
	}

	/// <summary>
	/// Destroies the symbol objects pool.
	/// </summary>
	private void DestroySymbolObjectsPool()
	{
		// Only objects currently in a queue are destroyed here; objects taken out of the pool go
		// with the container only if they are still its children.
		if (symbolObjectsPool != null)
		{
			foreach (Queue<GameObject> queue in symbolObjectsPool.Values)
			{
				while (queue.Count > 0)
				{
					Destroy(queue.Dequeue());
				}
			}
		}

		// Destroy pool container
		Destroy(poolContainer);
	}

	/// <summary>
	/// Takes one object of the given symbol out of the pool.
	/// </summary>
	/// <returns>The symbol object, or null if none is left.</returns>
	public GameObject SpawnSymbolObjectFromPool(int symbolIndex, bool setActive = true)
	{
		// symbolIndex must be an ID registered when the pool was built. The returned object's
		// active state matches setActive, and an empty queue returns null.
		if (symbolObjectsPool[symbolIndex] != null)
		{
			if (symbolObjectsPool[symbolIndex].Count > 0)
			{
				GameObject symbolObject = symbolObjectsPool[symbolIndex].Dequeue();
				if (setActive == true)
				{
					if (symbolObject.activeSelf == false)
						symbolObject.SetActive(setActive);
				}
				else
				{
					if (symbolObject.activeSelf == true)
						symbolObject.SetActive(setActive);
				}
				symbolObject.SetActive(setActive);

				return symbolObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts the object back under the container, inactive, in the queue for symbolIndex, which must
	/// be the ID it was spawned under.
	/// </summary>
	public void RecallSymbolObjectToPool(int symbolIndex, GameObject symbolObject)
	{
		symbolObject.transform.SetParent(poolContainer.transform);
		symbolObject.SetActive(false);
		symbolObjectsPool[symbolIndex].Enqueue(symbolObject);
	}
	#endregion
}
