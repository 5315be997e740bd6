// The stage scenes Stage_01..03 and the Simulator scene of the scene table: the slot machine with its reels,
// symbol prefabs and inspector configuration, the stage's data controllers, views, popups and sounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneTable;

namespace Player
{
	/// <summary>
	/// Builds the stage and simulator scenes that SceneTable registers. The internal helpers are
	/// shared with LobbyScene.
	/// </summary>
	public static class StageScenes
	{
		// Each stage's normal symbols, as its strips and payouts hold them.
		static readonly int[][] normalSymbolIDs = { new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { 1, 2, 3, 4, 11, 12, 13, 14 } };
		/// <summary>
		/// Nine boss ids. Their textures follow TextureName, so 71 gives "Icon_71.png".
		/// </summary>
		static readonly int[] bossSymbolIDs = { 71, 72, 73, 74, 75, 76, 77, 78, 79 };
		/// <summary>
		/// Symbols names its texture literally as "Icon_40.png", which is the same name
		/// TextureName(40) would give.
		/// </summary>
		const int wildSymbolID = 40;
		/// <summary>
		/// The bonus symbol's texture comes from TextureName, so 10 gives "Icon_10.png".
		/// </summary>
		const int bonusSymbolID = 10;

		/// <summary>
		/// stageNumber must be 1..3. It indexes normalSymbolIDs and BonusStripType's array at
		/// stageNumber - 1, so any other value throws IndexOutOfRangeException.
		/// </summary>
		public static void Stage(int stageNumber)
		{
			// Built with reels, so five ReelController children exist; GameConsole's tap command
			// reads their shown symbols.
			SlotController slot = Slot(stageNumber, true);
			// Only the stages add RandomGameController to the data object. The Simulator's
			// SlotData lacks it.
			SlotData(new GameObject("SlotData")).AddComponent<RandomGameController>();

			// The camera the symbol taps are cast from.
			new GameObject("Main Camera").AddComponent<Camera>();
			// One hidden backdrop is shared by the balance bar, the friend panel, the views and
			// every stage popup that takes a blackBase.
			GameObject ui = new GameObject("StageUI");
			GameObject blackBase = Child(ui, "BlackBase", false);
			GameObject popups = new GameObject("StageDialogs");
			Balance(ui, popups, blackBase);
			// The bet button comes back so that Friends can hand it to FriendController.
			Button bet = StageButtons(ui);
			Friends(ui, popups, blackBase, bet);
			Characters(ui);
			Views(ui, popups, blackBase, stageNumber);
			// Popups returns the character-take popup, and the slot keeps that reference.
			slot.characterTakeController = Popups(popups, blackBase);

			GameObject sound = new GameObject("StageSound");
			StageSoundController stageSound = sound.AddComponent<StageSoundController>();
			// The sound entities' blank clips, named after what they sound.
			AudioClip Clip(string name) => new AudioClip { name = name };
			// Each call of Clip makes a fresh, empty AudioClip carrying only its name.
			stageSound.stageSoundEntity = new StageSoundEntity { normalSoundAudioClip = Clip("normalSound"), loopSoundAudioClip = Clip("loopSound"), patternSoundAudioClip = new[] { Clip("patternSound") } };
			stageSound.reelEffectSoundEntity = new ReelEffectSoundEntity
			{
				reelStartAudioClip = new[] { Clip("reelStart") }, reelEffectAudioClip = new[] { Clip("reelEffect") }, reelEffectStopAudioClip = new[] { Clip("reelEffectStop") },
				reelEffectFailStopAudioClip = Clip("reelEffectFailStop"), reelStopAudioClip = new[] { Clip("reelStop") }
			};
			stageSound.winEffectSoundEntity = new WinEffectSoundEntity { winEffectAudioClip = Clip("winEffect"), bigWinEffectAudioClip = Clip("bigWinEffect"), ultraWinEffectAudioClip = Clip("ultraWinEffect") };
			stageSound.coinCountingEffectSoundEntity = new CoinCountingEffectSoundEntity { coinCountingAudioClip = Clip("coinCounting"), stopCoinCountingAudioClip = Clip("stopCoinCounting") };
			stageSound.matchLineEffectSoundEntity = new MatchLineEffectSoundEntity
			{
				bonusIconAudioClip = Clip("bonusIcon"), scatterIconAudioClip = Clip("scatterIcon"), wildIconAudioClip = Clip("wildIcon"),
				normalMatchLineSoundList = new List<NormalLineEffectSoundEntity>()
			};
			// One line sound per normal symbol of the stage. Stage 3 gets normalLine1..4 and
			// normalLine11..14.
			foreach(int symbolID in normalSymbolIDs[stageNumber - 1])
			{
				stageSound.matchLineEffectSoundEntity.normalMatchLineSoundList.Add(new NormalLineEffectSoundEntity { symbolID = symbolID, audioClip = Clip("normalLine" + symbolID) });
			}
			sound.AddComponent<EventSoundController>();
			BonusGameSystemSoundController bonusGameSound = sound.AddComponent<BonusGameSystemSoundController>();
			bonusGameSound.bonusGameAudioClip = Clip("bonusGame");
			bonusGameSound.scoreAudioClip = Clip("bonusGameScore");
			bonusGameSound.missAudioClip = Clip("bonusGameMiss");

			Stores();

			// Only these four roots get placeholders. The camera and the SlotData root stay as
			// built.
			foreach(GameObject root in new[] { slot.gameObject, ui, popups, sound })
			{
				Engine.FillPlaceholders(root);
			}
		}

		/// <summary>The Simulator is opened on its own, without the Loading scene: it brings the build settings, the
		/// user controller its SlotController waits for, with the model of no signed-in user that the stage offer's
		/// lookup reads, and the common service and progress of the payment lookups.</summary>
		public static void Simulator()
		{
			// The same build settings and progress roots that the Loading scene makes.
			Settings();
			new GameObject("UserController").AddComponent<UserController>().UserModel = new UserModel();
			new GameObject("CommonService").AddComponent<CommonService>();
			Progress();
			// Without reels, the slot keeps its configuration and generator but gets no
			// SlotSpinCalculator. That calculator is added to the Simulator root instead.
			Slot(1, false);
			SlotData(new GameObject("SlotData"));

			GameObject root = new GameObject("Simulator");
			root.AddComponent<SlotSpinCalculator>();
			SimulatorController simulator = root.AddComponent<SimulatorController>();
			// A separate configuration instance from the one the slot received, with the same
			// stage 1 values.
			simulator.slotCommonConfiguration = Common(1);
			// Field adds an InputField; the simulator keeps only its GameObject.
			simulator.wildSymbolIDObj = Field(root, "WildSymbolID").gameObject;
			simulator.bonusSymbolIDObj = Field(root, "BonusSymbolID").gameObject;
			simulator.simulationCountObj = Field(root, "SimulationCount").gameObject;
			simulator.limitLineNumberObj = Field(root, "LimitLineNumber").gameObject;
			simulator.resultTextObj = Text(root, "ResultText").gameObject;
			// Run and Save are wired here through AddListener.
			Button(root, "RunButton", simulator.Run);
			Button(root, "SaveButton", simulator.Save);

			SimulatorResultViewer viewer = root.AddComponent<SimulatorResultViewer>();
			viewer.textTotalSpinCount = Text(root, "TotalSpinCountText");
			viewer.textWinCount = Text(root, "WinCountText");
			viewer.textBalance = Text(root, "BalanceText");
			viewer.textWinProbability = Text(root, "WinProbabilityText");
			viewer.textTotalWinCoins = Text(root, "TotalWinCoinsText");
			viewer.textBonusGameCount = Text(root, "BonusGameCountText");
			viewer.textFreeSpinTotalCount = Text(root, "FreeSpinTotalCountText");
			viewer.textBonusGameWinCoins = Text(root, "BonusGameWinCoinsText");
			viewer.textTotalBetCoins = Text(root, "TotalBetCoinsText");
			viewer.textPayout = Text(root, "PayoutText");
			viewer.containerCountInRow = Child(root, "CountInRowContainer");
			// Each row prefab carries four Text children: SymbolID and the 3, 4 and 5 in a row
			// counts.
			viewer.countInRowPrefab = Engine.Prefab("CountInRow");
			foreach(string name in new[] { "SymbolID", "3InRow", "4InRow", "5InRow" })
			{
				Text(viewer.countInRowPrefab, name);
			}

			Child(root, "SimulatorReelStrips").AddComponent<SimulatorReelStripsController>();
			GameObject rates = Child(root, "SimulatorRates");
			rates.AddComponent<SimulatorRateController>();
			GameObject results = Child(root, "SimulatorStripResults");
			results.AddComponent<SimulatorReelStripResultController>();
			// Six rate views. Enum ToString gives the member name, so NORMAL_ROW yields
			// "NORMAL_ROWRate" and fields such as "NORMAL_ROWBasicRate".
			EnumStripType[] rateTypes = { EnumStripType.NORMAL_ROW, EnumStripType.NORMAL_HIGH, EnumStripType.BOSS, EnumStripType.CHANCE_BLUE, EnumStripType.CHANCE_GREEN, EnumStripType.CHANCE_ORANGE };
			foreach(EnumStripType stripType in rateTypes)
			{
				SimulatorRateView rate = Child(rates, stripType + "Rate").AddComponent<SimulatorRateView>();
				rate.enumStripType = stripType;
				rate.basicRate = Field(rate.gameObject, stripType + "BasicRate");
				rate.incrementRate = Field(rate.gameObject, stripType + "IncrementRate");
				rate.maxRate = Field(rate.gameObject, stripType + "MaxRate");
				rate.minKeepCount = Field(rate.gameObject, stripType + "MinKeepCount");
				rate.maxKeepCount = Field(rate.gameObject, stripType + "MaxKeepCount");
			}
			// The collection initializer appends FREE_SPIN and MULTIPLY_WILD to the copy of the
			// six, so eight result views are built.
			foreach(EnumStripType stripType in new List<EnumStripType>(rateTypes) { EnumStripType.FREE_SPIN, EnumStripType.MULTIPLY_WILD })
			{
				SimulatorStripResultView result = Child(results, stripType + "Result").AddComponent<SimulatorStripResultView>();
				result.enumStripType = stripType;
				result.totalWinCoinsText = Text(result.gameObject, stripType + "TotalWinCoins");
				result.stripUseCountText = Text(result.gameObject, stripType + "UseCount");
			}
		}

		/// <summary>The root "SlotController": the slot with its configuration, its generator and calculator,
		/// and the five reels (reelIndex 1..5) with their chase and stop views.</summary>
		static SlotController Slot(int stageNumber, bool withReels)
		{
			GameObject root = new GameObject("SlotController");
			SlotController slot = root.AddComponent<SlotController>();
			slot.commonConfiguration = Common(stageNumber);
			slot.spinningConfigurationList = new List<ReelSpinningConfiguration>();
			// Eight spinning configurations. The last depends on the stage: BONUS_GAME, FREE_SPIN
			// or MULTIPLY_WILD.
			foreach(EnumStripType stripType in new[] { EnumStripType.NORMAL_ROW, EnumStripType.NORMAL_HIGH, EnumStripType.CHANCE_GREEN, EnumStripType.CHANCE_BLUE, EnumStripType.CHANCE_ORANGE, EnumStripType.BOSS_TITLE, EnumStripType.BOSS, BonusStripType(stageNumber) })
			{
				slot.spinningConfigurationList.Add(new ReelSpinningConfiguration { stripType = stripType });
			}
			// Reel 4 is the only reel listed here. The other values are fixed for every stage.
			slot.bonusableConfiguration = new BonusableEffectConfiguration { reelIndices = new[] { 4 }, launchMinSymbolCount = 2, matchSymbolCount = 3, speed = 0.12f, spinTime = 2f };
			// Symbols makes a new set of prefabs on each call, so every scene build gets its own.
			slot.symbolConfiguration = Symbols(normalSymbolIDs[stageNumber - 1]);
			root.AddComponent<ReelStripGenerator>();
			// The Simulator stops here.
			if(!withReels) return slot;

			root.AddComponent<SlotSpinCalculator>();
			// The count comes from Common, which is 5, so the children are Reel1..Reel5 with
			// reelIndex 1..5.
			for(int reelIndex = 1; reelIndex <= slot.commonConfiguration.numberOfReels; reelIndex++)
			{
				ReelController reel = Child(root, "Reel" + reelIndex).AddComponent<ReelController>();
				reel.reelIndex = reelIndex;
				reel.bonusableReelChasingView = Child(reel.gameObject, "BonusableReelChasing").AddComponent<BonusableReelChasingView>();
				// Both chasing views use the same BonusableReelChasingView type, on differently
				// named children.
				reel.highReelChasingView = Child(reel.gameObject, "HighReelChasing").AddComponent<BonusableReelChasingView>();
				reel.reelStopView = Child(reel.gameObject, "ReelStop").AddComponent<ReelStopView>();
			}
			return slot;
		}

		/// <summary>
		/// Only stageNumber and bonusGameType vary by stage. The cast maps stage 1 to the enum's
		/// value 0, 2 to 1 and 3 to 2.
		/// </summary>
		static SlotCommonConfiguration Common(int stageNumber)
		{
			return new SlotCommonConfiguration
			{
				stageNumber = stageNumber,
				bonusGameType = (EnumBonusGameType)(stageNumber - 1),
				limitMatchLineNumber = 30,
				defaultBetCoins = 10,
				numberOfReels = 5,
				numberOfActiveSymbolsPerReel = 3,
				reelSymbolsContainerSymbolCount = 5,
				numberOfShowReelStripSymbolCount = 10,
				multipleBigWinEffect = 10,
				multipleUltraWinEffect = 15
			};
		}

		static EnumStripType BonusStripType(int stageNumber)
		{
			// Stage 1 gives BONUS_GAME, 2 gives FREE_SPIN and 3 gives MULTIPLY_WILD. Views adds
			// free-spin views only for 2 and multiply-wild views only for 3.
			return new[] { EnumStripType.BONUS_GAME, EnumStripType.FREE_SPIN, EnumStripType.MULTIPLY_WILD }[stageNumber - 1];
		}

		/// <summary>The symbol ids and the prefabs the pool copies: each carries its SymbolEntity flags and the
		/// effect views the spin systems look up on symbols of its kind.</summary>
		static SymbolConfiguration Symbols(int[] normalSymbols)
		{
			GameObject bonus = SymbolPrefab("BonusSymbol");
			// SymbolPrefab has already added the SymbolEntity, so GetComponent finds it and each
			// prefab sets its own flag.
			bonus.GetComponent<SymbolEntity>().isBonus = true;
			bonus.AddComponent<BonusGameSymbolEffectView>();
			bonus.AddComponent<FreeSpinSymbolEffectView>();
			BonusResultEffect(bonus);
			GameObject wild = SymbolPrefab("WildSymbol");
			wild.GetComponent<SymbolEntity>().isWild = true;
			// The wild prefab's boss view gets a Multiply overlay, while the boss prefab's view
			// below gets none.
			wild.AddComponent<BossSymbolEffectView>().bonusGameTargetMultiply = Multiply(wild);
			GameObject boss = SymbolPrefab("BossSymbol");
			boss.GetComponent<SymbolEntity>().isBossSymbols = true;
			boss.AddComponent<BossSymbolEffectView>();
			// The random box sets no SymbolEntity flag; only its effect views mark it.
			GameObject randomBox = SymbolPrefab("RandomBoxSymbol");
			randomBox.AddComponent<RandomBoxSymbolEffectView>();
			BonusResultEffect(randomBox);

			// The normal prefab carries only SymbolPrefab's three components.
			return new SymbolConfiguration
			{
				normalSymbolPrefab = SymbolPrefab("NormalSymbol"),
				wildSymbolPrefab = wild,
				bonusSymbolPrefab = bonus,
				bossSymbolPrefab = boss,
				randomBoxSymbolPrefab = randomBox,
				normalSymbolsID = normalSymbols,
				symbolsTextureName = System.Array.ConvertAll(normalSymbols, TextureName),
				wildSymbolID = wildSymbolID,
				wildSymbolTextureName = "Icon_40.png",
				bonusSymbolID = bonusSymbolID,
				bonusSymbolTextureName = TextureName(bonusSymbolID),
				bossSymbolsID = bossSymbolIDs,
				bossSymbolsTextureName = System.Array.ConvertAll(bossSymbolIDs, TextureName),
				randomBoxTextureName = TextureName(62),
				questionBoxSymbolsID = 61,
				randomBoxSymbolsID = 62
			};
		}

		static string TextureName(int symbolID)
		{
			// The "00" format pads to two digits: 1 gives "Icon_01.png", 40 gives "Icon_40.png",
			// and 123 stays "Icon_123.png".
			return "Icon_" + symbolID.ToString("00") + ".png";
		}

		static GameObject SymbolPrefab(string name)
		{
			// Each prefab gets the three shared components before the caller adds its kind's
			// views.
			GameObject prefab = Engine.Prefab(name);
			prefab.AddComponent<SymbolEntity>();
			prefab.AddComponent<SymbolController>();
			prefab.AddComponent<SymbolEffectView>();
			return prefab;
		}

		/// <summary>The bonus-result overlay of a symbol: a number of digit frames and a multiplier.</summary>
		static void BonusResultEffect(GameObject symbol)
		{
			BonusGameResultSymbolEffectView effect = symbol.AddComponent<BonusGameResultSymbolEffectView>();
			// The digit holder and its four digit frames start hidden.
			effect.bonusGameTargetNumber = Child(symbol, "Number", false);
			for(int digit = 0; digit < 4; digit++)
			{
				Child(effect.bonusGameTargetNumber, "Digit" + digit, false).AddComponent<TPHelper>();
			}
			effect.bonusGameTargetMultiply = Multiply(symbol);
		}

		static GameObject Multiply(GameObject symbol)
		{
			GameObject multiply = Child(symbol, "Multiply", false);
			// The holder starts hidden, but its Number02 child is active inside it.
			Child(multiply, "Number02").AddComponent<TPHelper>();
			return multiply;
		}

		/// <summary>The data controllers of the stage (and the services they add) on one object.</summary>
		static GameObject SlotData(GameObject root)
		{
			// Nine data controllers on one object, the same for stages and the simulator.
			root.AddComponent<ReelStripRateController>();
			root.AddComponent<ReelStripDataController>();
			root.AddComponent<BossWildRateController>();
			root.AddComponent<BettingRateConditionController>();
			root.AddComponent<PayoutDataController>();
			root.AddComponent<BonusGameRateController>();
			root.AddComponent<BonusGameScoreController>();
			root.AddComponent<GiftFreeCoinsDataController>();
			root.AddComponent<LevelUpBonusGameDataController>();
			return root;
		}

		internal static BalanceController Balance(GameObject ui, GameObject popups, GameObject blackBase)
		{
			// Used by both LobbyScene and Stage. Its bar goes under ui, and its shop, option and
			// roulette popups go under popups.
			BalanceController balance = Child(ui, "Balance").AddComponent<BalanceController>();
			balance.balanceText = Text(balance.gameObject, "BalanceText");
			balance.betText = Text(balance.gameObject, "BetText");
			balance.totalBetText = Text(balance.gameObject, "TotalBetText");
			// Each effect is a disabled Animator on a child of its text.
			balance.effactBalance = Effect(balance.balanceText.gameObject, "BalanceEffect");
			balance.effactBetBalance = Effect(balance.betText.gameObject, "BetEffect");
			balance.effactTotalBetBalance = Effect(balance.totalBetText.gameObject, "TotalBetEffect");
			balance.btnHome = Clickable(balance.gameObject, "HomeButton");
			balance.btnShop = Clickable(balance.gameObject, "ShopButton");
			// The "new" mark sits inside the shop button and starts hidden.
			balance.newMarkShop = Child(balance.btnShop.gameObject, "ShopNewMark", false);
			balance.btnOption = Clickable(balance.gameObject, "OptionButton");
			balance.btnPopupWatchFreeBonus = Clickable(balance.gameObject, "WatchFreeBonusButton");
			// This field takes the GameObject, not the Animator.
			balance.effactLevelUpBet = Effect(balance.gameObject, "LevelUpBetEffect").gameObject;
			balance.blackBase = blackBase;
			balance.popupShopController = Popup<PopupShopController>(popups, "PopupShop");
			// The platform's six coin packages, each row with its coins and price texts.
			balance.popupShopController.btnBuyCoins = new Button[6];
			for(int i = 0; i < balance.popupShopController.btnBuyCoins.Length; i++)
			{
				// The rows are named ShopBuyButton1..6; each holds ShopCoinsTextN and
				// ShopPriceTextN with the same number.
				Button row = balance.popupShopController.btnBuyCoins[i] = Clickable(balance.popupShopController.gameObject, "ShopBuyButton" + (i + 1));
				Text(row.gameObject, "ShopCoinsText" + (i + 1));
				Text(row.gameObject, "ShopPriceText" + (i + 1));
			}
			balance.popupShopController.btnFreeCoins = Clickable(balance.popupShopController.gameObject, "ShopFreeCoinsButton");
			balance.popupShopController.btnClose = Clickable(balance.popupShopController.gameObject, "ShopCloseButton");
			balance.popupOptionController = Popup<PopupOptionController>(popups, "PopupOption");
			balance.popupOptionController.tgSound = Child(balance.popupOptionController.gameObject, "SoundToggle").AddComponent<Toggle>();
			balance.popupOptionController.tgNotify = Child(balance.popupOptionController.gameObject, "NotifyToggle").AddComponent<Toggle>();
			balance.popupOptionController.btnClose = Clickable(balance.popupOptionController.gameObject, "OptionCloseButton");
			balance.popupRouletteController = Roulette(popups);
			return balance;
		}

		/// <summary>The daily bonus roulette: the coins of the streak's five days, the drawn multiplier, spin and ok.</summary>
		static PopupRouletteController Roulette(GameObject popups)
		{
			PopupRouletteController roulette = Popup<PopupRouletteController>(popups, "PopupRoulette");
			// Texts DailyBonusDay1..5, one per day of the streak.
			roulette.txtDayCoinsArr = new Text[5];
			for(int i = 0; i < roulette.txtDayCoinsArr.Length; i++)
			{
				roulette.txtDayCoinsArr[i] = Text(roulette.gameObject, "DailyBonusDay" + (i + 1));
			}
			roulette.txtMultiBonus = Text(roulette.gameObject, "DailyMultiText");
			roulette.btnSpin = Clickable(roulette.gameObject, "RouletteSpinButton");
			// The ok button starts hidden, while the spin button starts shown.
			roulette.btnClose = Clickable(roulette.gameObject, "RouletteOkButton", false);
			return roulette;
		}

		/// <summary>An effect animation that plays only while the code turns its animator on.</summary>
		static Animator Effect(GameObject parent, string name)
		{
			Animator animator = Child(parent, name).AddComponent<Animator>();
			animator.enabled = false;
			return animator;
		}

		/// <summary>The spin, stop, push, auto-spin, bet and pay-table controls; StageButtonView wires them
		/// itself when enabled. Returns the bet button.</summary>
		static Button StageButtons(GameObject ui)
		{
			// Spin is shown at start; stop and push are hidden.
			StageButtonView view = Child(ui, "StageButtons").AddComponent<StageButtonView>();
			view.spinButtonGameObject = Clickable(view.gameObject, "SpinButton").gameObject;
			view.stopButtonGameObject = Clickable(view.gameObject, "StopButton", false).gameObject;
			view.pushButtonGameObject = Clickable(view.gameObject, "PushButton", false).gameObject;
			view.autoSpinGameObject = Child(view.gameObject, "AutoSpinToggle");
			// The field holds the GameObject; its Toggle sits on the same object.
			view.autoSpinGameObject.AddComponent<Toggle>();
			Button bet = Clickable(view.gameObject, "BetButton");
			view.betButtonGameObject = bet.gameObject;
			view.betButtonEffectGameObject = Clickable(view.gameObject, "BetButtonEffect").gameObject;
			view.betButtonEffectGameObject.AddComponent<Animator>();
			view.betSettingPopupGameObject = Child(view.gameObject, "BetSettingPopup", false);
			BettingController betting = view.betSettingPopupGameObject.AddComponent<BettingController>();
			// Eleven bet toggles, BetToggle1..11, each with its BetLockLevelTextN.
			betting.betToggleViews = new BetToggleView[11];
			for(int i = 0; i < betting.betToggleViews.Length; i++)
			{
				BetToggleView betToggle = betting.betToggleViews[i] = Child(betting.gameObject, "BetToggle" + (i + 1)).AddComponent<BetToggleView>();
				betToggle.toggle = betToggle.gameObject.AddComponent<Toggle>();
				betToggle.txtLockLevel = Text(betToggle.gameObject, "BetLockLevelText" + (i + 1));
			}
			view.freeSpinCountGameObject = Child(view.gameObject, "FreeSpinCount", false);
			// Ten digit sprite slots, left null here.
			view.freeSpinCountNumbersSprite = new Sprite[10];
			view.payTableButton = Clickable(view.gameObject, "PayTableButton");
			view.payTableGameObject = Child(view.gameObject, "PayTable", false);
			return bet;
		}

		/// <summary>The bottom friend panel: three friend slots, the friend characters and the invite popup.</summary>
		static void Friends(GameObject ui, GameObject popups, GameObject blackBase, Button bet)
		{
			FriendController friends = Child(ui, "Friends").AddComponent<FriendController>();
			friends.bgBlack = blackBase;
			friends.btnBet = bet;
			friends.bottomFrame = Child(friends.gameObject, "BottomFrame");
			// Three slots, StageFriend1..3, inside the bottom frame.
			friends.StageFriends = new GameObject[3];
			for(int i = 0; i < friends.StageFriends.Length; i++)
			{
				friends.StageFriends[i] = FriendSlot(friends.bottomFrame, i + 1);
			}
			friends.btnInviteFriend = Clickable(friends.bottomFrame, "InviteFriendButton");
			friends.friendCharacter = Child(friends.gameObject, "FriendCharacter", false);
			friends.friendCharacterList = new GameObject[2];
			for(int i = 0; i < friends.friendCharacterList.Length; i++)
			{
				// Each character is a hidden FriendCharacterN inside a hidden
				// FriendCharacterSlotN.
				friends.friendCharacterList[i] = Child(Child(friends.friendCharacter, "FriendCharacterSlot" + (i + 1), false), "FriendCharacter" + (i + 1), false);
			}
			// Each scene builds its own friend popup through the same builder the lobby uses.
			friends.popupFriendController = FriendPopup(popups);
		}

		/// <summary>The friend popup: its list, search and request tabs, the mark of the requests' count on the request
		/// tab, and the row of a user.</summary>
		internal static PopupFriendController FriendPopup(GameObject popups)
		{
			// The popup object is hidden and is also its own objPopup.
			GameObject gameObject = Child(popups, "PopupFriend", false);
			// The three tabs share this group, so only one can be on at a time.
			ToggleGroup group = gameObject.AddComponent<ToggleGroup>();
			PopupFriendController popup = gameObject.AddComponent<PopupFriendController>();
			popup.objPopup = gameObject;
			popup.tabFriendList = Child(gameObject, "FriendListTab").AddComponent<Toggle>();
			popup.tabFriendFind = Child(gameObject, "FriendFindTab").AddComponent<Toggle>();
			popup.tabFriendRequst = Child(gameObject, "FriendRequestTab").AddComponent<Toggle>();
			foreach(Toggle tab in new[] { popup.tabFriendList, popup.tabFriendFind, popup.tabFriendRequst })
			{
				tab.group = group;
			}
			popup.newMark = Child(popup.tabFriendRequst.gameObject, "FriendNewMark", false);
			Text(popup.newMark, "Info");
			Text(popup.newMark, "+");
			popup.layerList = Child(gameObject, "FriendListLayer");
			popup.viewList = Child(popup.layerList, "FriendListView");
			// The list layer starts shown and the search layer hidden.
			popup.layerFindList = Child(gameObject, "FriendFindLayer", false);
			popup.viewFindList = Child(popup.layerFindList, "FriendFindView");
			InputField search = Field(popup.layerFindList, "FriendSearchField");
			// The field's text component is a new Text child, and txtSearch keeps that child's
			// object.
			search.textComponent = Text(search.gameObject, "FriendSearchText");
			popup.txtSearch = search.textComponent.gameObject;
			popup.btnSearch = Clickable(popup.layerFindList, "FriendSearchButton");
			popup.btnClosePopup = Clickable(gameObject, "FriendCloseButton");

			// The row: the user's character (1 or 2), name, level and coins, and under Btns the buttons of each tab
			// by its index (friends, search, requests), each after its frame; the requests' reject button is
			// child 3.
			popup.userPrefab = Engine.Prefab("FriendRow");
			GameObject characters = Child(Child(popup.userPrefab, "Character"), "UserCharacter");
			Child(characters, "UserCharacter1");
			Child(characters, "UserCharacter2", false);
			GameObject info = Child(popup.userPrefab, "UserInfo");
			foreach(string name in new[] { "UserName", "LVNum", "Cash" })
			{
				Text(info, name);
			}
			GameObject btns = Child(popup.userPrefab, "Btns");
			// Replace turns "DeleteFriendButton" into the container "DeleteFriendButtons" and the
			// frame "DeleteFriendFrame". The request tab's children come in the order
			// AcceptFriendFrame, AcceptFriendButton, RejectFriendFrame, RejectFriendButton, which
			// gives indices 0..3.
			string[][] tabs = { new[] { "DeleteFriendButton" }, new[] { "RequestFriendButton" }, new[] { "AcceptFriendButton", "RejectFriendButton" } };
			foreach(string[] buttons in tabs)
			{
				GameObject tab = Child(btns, buttons[0].Replace("Button", "Buttons"), false);
				foreach(string name in buttons)
				{
					Child(tab, name.Replace("Button", "Frame"));
					Clickable(tab, name);
				}
			}
			return popup;
		}

		/// <summary>A friend slot of the panel: its picture, level, name, chance timer and invite button.</summary>
		static GameObject FriendSlot(GameObject panel, int slot)
		{
			ChanceFriendView view = Child(panel, "StageFriend" + slot).AddComponent<ChanceFriendView>();
			// The slot's info animator starts disabled.
			Child(view.gameObject, "FriendInfo").AddComponent<Animator>().enabled = false;
			view.BtnStageFriendBase = Clickable(view.gameObject, "StageFriendButton" + slot);
			// The base image sits on the same object as the slot's button.
			view.StageFriendBase = view.BtnStageFriendBase.gameObject.AddComponent<Image>();
			view.txtLevel = Text(view.gameObject, "FriendLevelText" + slot);
			view.txtUserName = Text(view.gameObject, "FriendNameText" + slot);
			view.txtTimer = Text(view.gameObject, "FriendTimerText" + slot);
			view.btnInviteFriend = Clickable(view.gameObject, "InviteFriendButton" + slot);
			return view.gameObject;
		}

		/// <summary>The player's own characters (ids 1 and 2) and the friends' chance attackers, with the animation
		/// events that end their attacks.</summary>
		static void Characters(GameObject ui)
		{
			OwnCharacterView own = Child(ui, "OwnCharacter").AddComponent<OwnCharacterView>();
			own.characterArr = new GameObject[2];
			for(int i = 0; i < own.characterArr.Length; i++)
			{
				// Each character is hidden. Its Idle child is active, and its three attack
				// animators are hidden and share the "Idle_AttackNormal" parameter.
				GameObject character = own.characterArr[i] = Child(own.gameObject, "Character" + (i + 1), false);
				Child(character, "Idle");
				Attack(character, "AttackBoss", "Idle_AttackNormal", EnumAnimationAttackType.BOSS, true);
				Attack(character, "AttackBonus", "Idle_AttackNormal", EnumAnimationAttackType.BONUS, true);
				Attack(character, "AttackChance", "Idle_AttackNormal", EnumAnimationAttackType.CHANCE, true);
			}

			FriendCharacterView friend = Child(ui, "FriendCharacterAttack").AddComponent<FriendCharacterView>();
			friend.chanceAttackAnimator = new Animator[2];
			for(int i = 0; i < friend.chanceAttackAnimator.Length; i++)
			{
				// The friends' attackers start hidden. Their events carry isOwnCharacter false and
				// the CHANCE type.
				friend.chanceAttackAnimator[i] = Attack(Child(friend.gameObject, "FriendAttacker" + (i + 1), false), "Attack", "FriendAttack", EnumAnimationAttackType.CHANCE, false);
			}
		}

		static Animator Attack(GameObject character, string name, string parameter, EnumAnimationAttackType attackType, bool own)
		{
			// The animator's object is hidden and also carries the AttackAnimationEvent. Two clip
			// events are registered under the parameter: AttackFire at 0.5, then AttackEnd at 1.
			Animator animator = Child(character, name, false).AddComponent<Animator>();
			AttackAnimationEvent animationEvent = animator.gameObject.AddComponent<AttackAnimationEvent>();
			animationEvent.attackType = attackType;
			animationEvent.isOwnCharacter = own;
			animator.AddClipEvent(parameter, "AttackFire", 0.5f);
			animator.AddClipEvent(parameter, "AttackEnd", 1f);
			return animator;
		}

		/// <summary>The effect and system views over the reels; the bonus views follow the stage's bonus type.</summary>
		static void Views(GameObject ui, GameObject popups, GameObject blackBase, int stageNumber)
		{
			GameObject views = Child(ui, "Views");
			views.AddComponent<SymbolsEffectController>();
			SlotWinEffectController winEffect = views.AddComponent<SlotWinEffectController>();
			winEffect.winEffectGameObject = Child(views, "WinEffect", false);
			winEffect.bigWinEffectGameObject = Child(views, "BigWinEffect", false);
			winEffect.ultraWinEffectGameObject = Child(views, "UltraWinEffect", false);
			winEffect.winCoinsText = Text(views, "WinCoinsText");
			// The views root carries its own SlotCountingCountroller, separate from the one the
			// lobby's balance gets.
			views.AddComponent<SlotCountingCountroller>();
			TotalWinView totalWin = Child(views, "TotalWin").AddComponent<TotalWinView>();
			totalWin.totalWinGameObject = Child(totalWin.gameObject, "TotalWinPanel", false);
			totalWin.totalWinCoinsText = Text(totalWin.totalWinGameObject, "TotalWinText");
			Child(views, "ReelBG").AddComponent<ReelBGView>();
			Child(views, "BossSystem").AddComponent<BossSystemView>();
			ChanceSystemView chance = Child(views, "ChanceSystem").AddComponent<ChanceSystemView>();
			// Four light-bulb helper slots and four shader slots, each left null.
			chance.lightBulbTPHelpers = new TPHelper[4];
			chance.lightBulbShaderTPHelpers = new TPHelper[4];
			LevelUpController levelUp = Child(views, "LevelUp").AddComponent<LevelUpController>();
			levelUp.objLevelUpLayer = Child(views, "LevelUpLayer", false);
			levelUp.txtLevel = Text(levelUp.gameObject, "LevelText");

			// The bonus-game view and the bonus and boss result popups are built for every stage.
			BonusGameView bonusGame = Child(views, "BonusGame").AddComponent<BonusGameView>();
			bonusGame.blackBase = blackBase;
			bonusGame.bonusGameResultView = Popup<BonusGameResultView>(popups, "BonusGameResultPopup");
			bonusGame.bonusGameResultView.blackBaseGameObject = blackBase;
			BossSystemResultView bossResult = Popup<BossSystemResultView>(popups, "BossSystemResultPopup");
			bossResult.blackBaseGameObject = blackBase;
			bossResult.numberSpriteForWinCount = new Sprite[11];

			// Stage 1 adds neither branch.
			if(stageNumber == 2)
			{
				FreeSpinReelEffectView freeSpin = Child(views, "FreeSpinReelEffect").AddComponent<FreeSpinReelEffectView>();
				// Only reels 2, 3 and 4 get a boom effect, named "Reel02Effect".."Reel04Effect".
				freeSpin.reel02EffectGameObject = BoomEffect(freeSpin.gameObject, 2);
				freeSpin.reel03EffectGameObject = BoomEffect(freeSpin.gameObject, 3);
				freeSpin.reel04EffectGameObject = BoomEffect(freeSpin.gameObject, 4);
				freeSpin.freeSpinWildShipGameObject = Child(freeSpin.gameObject, "FreeSpinWildShip", false);
				// The ship starts at the x that the freshly added view holds in
				// whilShipDefaultPositionX.
				freeSpin.freeSpinWildShipGameObject.transform.localPosition = new Vector3(freeSpin.whilShipDefaultPositionX, 0f, 0f);
				freeSpin.freeSpinWildShipGameObject.AddComponent<ShipFlight>();
				FreeSpinSystemView freeSpinSystem = Child(views, "FreeSpinSystem", false).AddComponent<FreeSpinSystemView>();
				freeSpinSystem.freeSpinTitleGameObject = Child(freeSpinSystem.gameObject, "FreeSpinTitle", false);
				FreeSpinSystemResultView result = Popup<FreeSpinSystemResultView>(popups, "FreeSpinSystemResultPopup");
				result.blackBaseGameObject = blackBase;
				result.numberSpriteForWinCount = new Sprite[11];
			}
			else if(stageNumber == 3)
			{
				MultiplyWildView multiplyWild = Child(views, "MultiplyWild").AddComponent<MultiplyWildView>();
				multiplyWild.blackBase = blackBase;
				multiplyWild.bubbleParentGameObject = Child(multiplyWild.gameObject, "Bubbles", false);
				multiplyWild.Symbol11 = SelectSymbol(multiplyWild, 11);
				multiplyWild.Symbol12 = SelectSymbol(multiplyWild, 12);
				multiplyWild.Symbol13 = SelectSymbol(multiplyWild, 13);
				multiplyWild.Symbol14 = SelectSymbol(multiplyWild, 14);
			}
		}

		/// <summary>The wild ship's flight clip: while shown, the ship crosses the reels from right to left.</summary>
		class ShipFlight : MonoBehaviour
		{
			/// <summary>
			/// Local x units per second.
			/// </summary>
			public float speed = 800f;

			void Update()
			{
				// Runs each frame while the ship is active. A 0.02 s frame moves it 16 units left,
				// and nothing here resets its position.
				Vector3 position = transform.localPosition;
				position.x -= speed * Time.deltaTime;
				transform.localPosition = position;
			}
		}

		/// <summary>A bubble's clip: it plays when the bubbles are shown, one after another, and its events start the
		/// bubble and, as it bursts, show the symbol inside.</summary>
		class BubbleClip : MonoBehaviour
		{
			/// <summary>
			/// One of 11..14, as SelectSymbol sets it.
			/// </summary>
			public int symbolIndex;

			void OnEnable()
			{
				// Runs on each activation. The bubbles are active children of the hidden Bubbles
				// holder, so showing the holder starts all four.
				StartCoroutine(Play());
			}

			System.Collections.IEnumerator Play()
			{
				// SelectSymbol adds MultiplyWildBubbleEvent before this component, so it is found
				// here.
				MultiplyWildBubbleEvent bubbleEvent = GetComponent<MultiplyWildBubbleEvent>();
				bubbleEvent.StartBubble(symbolIndex);
				// The wait is 0.5 * (index - 10): 11 waits 0.5 s and 14 waits 2 s, so the bursts
				// come one after another.
				yield return new WaitForSeconds(0.5f * (symbolIndex - 10));
				bubbleEvent.EndBubble(symbolIndex);
			}
		}

		static GameObject BoomEffect(GameObject parent, int reelIndex)
		{
			// The name is built as "Reel0" plus the index, so it only holds for single-digit
			// reels. The effect starts hidden.
			GameObject effect = Child(parent, "Reel0" + reelIndex + "Effect", false);
			effect.AddComponent<FreeSpinReelBoomEffectView>().reelIndex = reelIndex;
			return effect;
		}

		/// <summary>One of the four symbols (11..14) the multiply-wild bonus offers, with its bubble.</summary>
		static GameObject SelectSymbol(MultiplyWildView multiplyWild, int symbolIndex)
		{
			// The bubble is active, but it sits under the hidden bubble holder.
			GameObject bubble = Child(multiplyWild.bubbleParentGameObject, "Bubble" + symbolIndex);
			bubble.AddComponent<MultiplyWildBubbleEvent>();
			bubble.AddComponent<BubbleClip>().symbolIndex = symbolIndex;
			// The selectable symbol starts hidden and carries the same bonus-result overlay as the
			// symbol prefabs.
			GameObject symbol = Child(multiplyWild.gameObject, "Symbol" + symbolIndex, false);
			symbol.AddComponent<MultiplyWildSymbolSelectView>().symbolIndex = symbolIndex;
			BonusResultEffect(symbol);
			// The inner image gets its texture at once; 12 gives "Icon_12.png".
			Child(symbol, "Symbol").AddComponent<TPHelper>().OnTextureChange(TextureName(symbolIndex));
			return symbol;
		}

		/// <summary>The stage's popups, hidden until the game shows them; StageProductPopupController picks the
		/// stage's product popup. Returns the character-take popup.</summary>
		static CharacterTakeController Popups(GameObject popups, GameObject blackBase)
		{
			// Each stage builds its own copy of the shared ad popups under its dialogs root, and
			// only the video popup is kept.
			FBWatchingVideoView video = AdPopups(popups).fBWatchingVideoView;
			PopupAllinController allIn = Popup<PopupAllinController>(popups, "PopupAllin");
			// Eleven digit sprite slots, left null.
			allIn.imgNumArr = new Sprite[11];

			NotEnoughCoinsPopupView notEnoughCoins = Popup<NotEnoughCoinsPopupView>(popups, "NotEnoughCoinsPopup");
			notEnoughCoins.blackBase = blackBase;
			notEnoughCoins.priceSpriteArr = new Sprite[11];
			Price(notEnoughCoins.gameObject, out notEnoughCoins.buyPriceImage, out notEnoughCoins.buyPriceNumberImage);
			OnceAgainPopupView onceAgain = Popup<OnceAgainPopupView>(popups, "OnceAgainPopup");
			onceAgain.blackBase = blackBase;
			onceAgain.priceSpriteArr = new Sprite[11];
			Price(onceAgain.gameObject, out onceAgain.buyPriceImage, out onceAgain.buyPriceNumberImage);
			RandomGameView randomGame = Popup<RandomGameView>(popups, "RandomGamePopup");
			randomGame.blackBase = blackBase;
			randomGame.watchVideoButton = Clickable(randomGame.gameObject, "RandomGameVideoButton");
			randomGame.closeButton = Clickable(randomGame.gameObject, "RandomGameCloseButton");

			// The holder is active, while each of its three product popups, StageProductPopup1..3,
			// starts hidden.
			StageProductPopupController stageProduct = Child(popups, "StageProducts").AddComponent<StageProductPopupController>();
			stageProduct.arrStageProduct = new StageProductPopupView[3];
			for(int i = 0; i < stageProduct.arrStageProduct.Length; i++)
			{
				stageProduct.arrStageProduct[i] = Popup<StageProductPopupView>(stageProduct.gameObject, "StageProductPopup" + (i + 1));
				stageProduct.arrStageProduct[i].blackBase = blackBase;
				Price(stageProduct.arrStageProduct[i].gameObject, out stageProduct.arrStageProduct[i].buyPriceImage, out stageProduct.arrStageProduct[i].buyPriceNumberImage);
			}

			CharacterTakeController characterTake = Popup<CharacterTakeController>(popups, "CharacterTakePopup");
			characterTake.blackBaseGameObject = blackBase;
			characterTake.fBWatchingVideoView = video;
			// The video's offer, then, once the character is taken, the choice to play it now or later.
			characterTake.objPopupWatchingVideo = Child(characterTake.gameObject, "CharacterVideoOffer");
			characterTake.btnWatchingVideo = Clickable(characterTake.objPopupWatchingVideo, "CharacterVideoButton");
			characterTake.btnClose = Clickable(characterTake.objPopupWatchingVideo, "CharacterCloseButton");
			characterTake.objPopupChange = Child(characterTake.gameObject, "CharacterChange", false);
			characterTake.btnChangeNow = Clickable(characterTake.objPopupChange, "ChangeNowButton");
			characterTake.btnChangeLater = Clickable(characterTake.objPopupChange, "ChangeLaterButton");
			return characterTake;
		}

		/// <summary>The purchases and the videos.</summary>
		internal static void Stores()
		{
			GameObject payment = new GameObject("PaymentUtils");
			// The payment service sits on the same object as the utils that reference it.
			payment.AddComponent<PaymentUtils>().paymentService = payment.AddComponent<PaymentService>();
			new GameObject("AdsManager").AddComponent<AdsManager>();
		}

		/// <summary>The popups of the video bonuses and of the bonus after a purchase, shared by the lobby and the
		/// stages, with the time-bonus service that collects their coins.</summary>
		internal static PopupShopBonusController AdPopups(GameObject popups)
		{
			PopupAdViewResultController adViewResult = Popup<PopupAdViewResultController>(popups, "PopupAdViewResult");
			// Eleven sprite slots, left null.
			adViewResult.imgWinNumberArr = new Sprite[11];
			// The coins drawn digit by digit: copies of the hidden digit image, the point layer's first child.
			adViewResult.objLayerPoint = Child(adViewResult.gameObject, "PointLayer");
			Child(adViewResult.objLayerPoint, "PointDigit", false).AddComponent<Image>();
			PopupWatchFreeBonusController watchFreeBonus = Popup<PopupWatchFreeBonusController>(popups, "PopupWatchFreeBonus");
			watchFreeBonus.imgMulti = new Sprite[4];
			// The service sits on the popups root itself, which is active: LobbyDialogs in the
			// lobby and StageDialogs in a stage.
			popups.AddComponent<TimeBonusService>();
			FBWatchingVideoView video = Popup<FBWatchingVideoView>(popups, "FBWatchingVideoPopup");
			PopupShopBonusController shopBonus = Popup<PopupShopBonusController>(popups, "PopupShopBonus");
			// The shop-bonus popup references the video popup built just above.
			shopBonus.fBWatchingVideoView = video;
			return shopBonus;
		}

		/// <summary>A price drawn digit by digit: copies of the hidden digit image, its first child.</summary>
		internal static void Price(GameObject popup, out Image price, out Image digit)
		{
			price = Child(popup, "Price").AddComponent<Image>();
			// The digit image starts hidden inside the price image.
			digit = Child(price.gameObject, "PriceDigit", false).AddComponent<Image>();
		}

		internal static T Popup<T>(GameObject parent, string name) where T : Component
		{
			// Every popup starts as a hidden child carrying its controller.
			return Child(parent, name, false).AddComponent<T>();
		}

		/// <summary>A button that the code wires itself when its view wakes.</summary>
		internal static Button Clickable(GameObject parent, string name, bool active = true)
		{
			// Unlike SceneTable.Button, no listener is added here.
			return Child(parent, name, active).AddComponent<Button>();
		}

		internal static InputField Field(GameObject parent, string name, string text = "")
		{
			InputField field = Child(parent, name).AddComponent<InputField>();
			// Starts empty unless the caller passes a text.
			field.text = text;
			return field;
		}
	}
}
