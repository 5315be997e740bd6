// The lobby scene: the stage buttons, the top bar with the balance, the shop and the options, the buttons of the
// time bonus, the profile and the friends, and the popups that the lobby's popup queue offers.
using UnityEngine;
using UnityEngine.UI;

using static Player.SceneTable;
using static Player.StageScenes;

namespace Player
{
	public static class LobbyScene
	{
		/// <summary>
		/// Builds the scene that SceneTable registers as "Lobby". There are three roots: "Lobby"
		/// holds the stage buttons, top bar, time bonus, profile and friend buttons and
		/// "PopupSystem"; "LobbyDialogs" holds the hidden popups; "LobbySound" holds the sound.
		/// </summary>
		public static void Lobby()
		{
			LobbyStageController lobby = new GameObject("Lobby").AddComponent<LobbyStageController>();
			// The dark backdrop starts inactive and is one shared object: the balance bar and the
			// lobby shop popup both receive this same reference.
			lobby.blackBase = Child(lobby.gameObject, "BlackBase", false);
			// Numbers 1..3 give the names "Stage01Button".."Stage03Button". The name is built as
			// "Stage0" plus the number, so it only holds for single digits.
			for(int stageNumber = 1; stageNumber <= 3; stageNumber++)
			{
				StageEntity stage = Child(lobby.gameObject, "Stage0" + stageNumber + "Button").AddComponent<StageEntity>();
				stage.stageNumber = stageNumber;
				// With a null name, the Button goes on the stage object itself. The lambda
				// captures `stage`, which is declared inside the loop body, so each button passes
				// its own StageEntity (the one for 2 passes the entity with stageNumber 2).
				Button(stage.gameObject, null, () => lobby.OnClickStage(stage));
			}

			GameObject popups = new GameObject("LobbyDialogs");
			// Puts the top bar under the lobby and its shop, option and roulette popups under
			// LobbyDialogs. Its roulette is handed to the popup system further down.
			BalanceController balance = Balance(lobby.gameObject, popups, lobby.blackBase);
			// The balance counts up to the coins a bonus brings.
			balance.gameObject.AddComponent<SlotCountingCountroller>();
			// The returned shop-bonus popup is shared by the free-package and lobby-shop popups
			// built below.
			PopupShopBonusController shopBonus = AdPopups(popups);
			Stores();

			// Unlike the popups made with Popup, this holder is active under the lobby root. Only
			// its objPopup child starts hidden.
			PopupTimeBonusController timeBonus = Child(lobby.gameObject, "TimeBonus").AddComponent<PopupTimeBonusController>();
			// Wired as in the inspector, so the popup's RemoveAllListeners on this button keeps the lobby's handler.
			timeBonus.btnTimeBonus = Clickable(lobby.gameObject, "TimeBonusButton");
			UnityEditor.Events.UnityEventTools.AddPersistentListener(timeBonus.btnTimeBonus.onClick, lobby.OnClickTimeBonus);
			// The timer text sits inside the time-bonus button, so it shows while the popup is
			// closed.
			timeBonus.txtTimerText = Text(timeBonus.btnTimeBonus.gameObject, "TimeBonusTimerText");
			timeBonus.objPopup = Child(timeBonus.gameObject, "PopupTimeBonus", false);
			timeBonus.btnClose = Clickable(timeBonus.objPopup, "TimeBonusCloseButton");
			// The multipliers' digits, by the steps' VideoBonus.
			timeBonus.imgNumberArr = new Sprite[10];
			// Only the three layers go into the array, named TimeBonusLayer1..3. Their cash text,
			// digit image and two buttons are created by name, and no field holds them.
			timeBonus.objTimeBonusLayerArr = new GameObject[3];
			for(int i = 0; i < timeBonus.objTimeBonusLayerArr.Length; i++)
			{
				GameObject layer = timeBonus.objTimeBonusLayerArr[i] = Child(timeBonus.objPopup, "TimeBonusLayer" + (i + 1));
				Text(layer, "BonusCash");
				Child(Child(layer, "MultiNum"), "MNum").AddComponent<Image>();
				Clickable(layer, "VideoBonusBtn");
				Clickable(layer, "TimeBonusCollectBtn");
			}
			lobby.popupTimeBonusController = timeBonus;

			PopupProfileController profile = Popup<PopupProfileController>(popups, "PopupProfile");
			profile.btnClose = Clickable(profile.gameObject, "ProfileCloseButton");
			// Characters 1 (the default) and 2.
			profile.tgCharacters = new Toggle[2];
			profile.imgCharacterEnable = new Image[2];
			profile.imgCharacterDisable = new Image[2];
			profile.itemList = new GameObject[2];
			// A ToggleGroup lets only one of its toggles be on at a time, so the two character
			// toggles exclude each other.
			ToggleGroup characters = profile.gameObject.AddComponent<ToggleGroup>();
			for(int i = 0; i < profile.tgCharacters.Length; i++)
			{
				profile.tgCharacters[i] = Child(profile.gameObject, "CharacterToggle" + (i + 1)).AddComponent<Toggle>();
				profile.tgCharacters[i].group = characters;
				// Each character starts with its enable image hidden and its disable image shown.
				// Both item lists start hidden.
				profile.imgCharacterEnable[i] = Child(profile.tgCharacters[i].gameObject, "CharacterEnable" + (i + 1), false).AddComponent<Image>();
				profile.imgCharacterDisable[i] = Child(profile.tgCharacters[i].gameObject, "CharacterDisable" + (i + 1)).AddComponent<Image>();
				profile.itemList[i] = Child(profile.gameObject, "CharacterItem" + (i + 1), false);
			}
			// Unlike the Clickable buttons, the profile and friend buttons get their lobby handler
			// through AddListener right here.
			Button(lobby.gameObject, "ProfileButton", lobby.OnClickProfile);
			lobby.popupProfileController = profile;

			lobby.popupFriendController = FriendPopup(popups);
			Button(lobby.gameObject, "FriendButton", lobby.OnClickFriend);

			// PopupSystem is an active child of the lobby. It only holds references to the
			// welcome, free-package, lobby-shop, push-gift and roulette popups.
			PopupSystemController system = Child(lobby.gameObject, "PopupSystem").AddComponent<PopupSystemController>();
			PopupWelcomeController welcome = system.popupWelcomeController = Popup<PopupWelcomeController>(popups, "PopupWelcome");
			welcome.imgNumberArr = new Sprite[10];
			welcome.btnGetCoins = Clickable(welcome.gameObject, "WelcomeGetCoinsButton");
			welcome.btnWatchingVideo = Clickable(welcome.gameObject, "WelcomeVideoButton");
			PopupFreePackageController freePackage = system.popupFreePackageController = Popup<PopupFreePackageController>(popups, "PopupFreePackage");
			freePackage.btnBuyCoins = Clickable(freePackage.gameObject, "FreePackageBuyButton");
			freePackage.btnClose = Clickable(freePackage.gameObject, "FreePackageCloseButton");
			freePackage.popupShopBonusController = shopBonus;
			PopupLobbyShopController lobbyShop = system.popupLobbyShopController = Popup<PopupLobbyShopController>(popups, "PopupLobbyShop");
			lobbyShop.blackBase = lobby.blackBase;
			lobbyShop.btnBuyCoins = Clickable(lobbyShop.gameObject, "LobbyShopBuyButton");
			lobbyShop.btnClose = Clickable(lobbyShop.gameObject, "LobbyShopCloseButton");
			lobbyShop.popupShopBonusController = shopBonus;
			// Adds a "Price" image with a hidden "PriceDigit" child, as StageScenes.Price builds
			// it.
			Price(lobbyShop.gameObject, out lobbyShop.buyPriceImage, out lobbyShop.buyPriceNumberImage);
			PopupPushGiftController pushGift = system.popupPushGiftController = Popup<PopupPushGiftController>(popups, "PopupPushGift");
			pushGift.characterArr = new[] { Child(pushGift.gameObject, "GiftCharacter1"), Child(pushGift.gameObject, "GiftCharacter2") };
			pushGift.txtPoint = Text(pushGift.gameObject, "GiftPointText");
			pushGift.btnReceive = Clickable(pushGift.gameObject, "GiftReceiveButton");
			system.popupRouletteController = balance.popupRouletteController;

			GameObject sound = new GameObject("LobbySound");
			LobbySoundController lobbySound = sound.AddComponent<LobbySoundController>();
			lobbySound.audioSource = sound.AddComponent<AudioSource>();
			// A single clip slot, left null here.
			lobbySound.backgroundAudioClipList = new AudioClip[1];
			sound.AddComponent<EventSoundController>();

			// Placeholders are filled last, after every reference above is set, once for each of
			// the three roots built here.
			foreach(GameObject root in new[] { lobby.gameObject, popups, sound })
			{
				Engine.FillPlaceholders(root);
			}
		}
	}
}
