using System;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The lobby: its popup queue (welcome bonus, free package, lobby shop, a character's gift), the shop and options
// popups of its top bar, and the profile's character choice.
public class LobbyTests
{
	static ParseObject Stored(ParseObject row)
	{
		ParseServer.Restart();
		return ParseObject.GetQuery(row.ClassName).WhereEqualTo("objectId", row.ObjectId).FirstAsync().Result;
	}

	/// <summary>A player who took the welcome bonus and bought once, so that the queue skips those offers;
	/// the change runs before the next start in the same data folder.</summary>
	internal static Play Returning(Action change)
	{
		var first = new Play(EnumPlatformType.Facebook);
		UserController.instance.UserModel.isRegistBonus = true;
		UserController.instance.UserModel.paymentCount = 1;
		change();
		ParseUser.CurrentUser.SaveAsync().Wait();
		return new Play(EnumPlatformType.Facebook, first.dataDir);
	}

	[Fact]
	public void ANewPlayerIsOfferedTheWelcomeBonusTheFreePackageAndTheLobbyShopInTurn()
	{
		var play = new Play(EnumPlatformType.Facebook);
		RandomGameTests.Until(play, "[shown] PopupWelcome");

		play.Do("click WelcomeGetCoinsButton");
		RandomGameTests.Until(play, "[shown] PopupFreePackage");
		Assert.Equal(100000L, UserController.instance.GetCoins());
		Assert.True(ParseUser.CurrentUser.Get<bool>("isRegistBonus"));
		Assert.Contains("txtPaymentAmount: $ 0.99", play.Screen);

		// The store answers unpaid: nothing is credited and the offer stays.
		play.Do("click FreePackageBuyButton", "wait 2");
		Assert.Equal(100000L, UserController.instance.GetCoins());
		Assert.Equal(0L, UserController.instance.UserModel.paymentCount);
		play.Do("click FreePackageCloseButton");
		RandomGameTests.Until(play, "[shown] PopupLobbyShop");
		Assert.Contains("txtPaymentAmount: $ 9.99", play.Screen);
		play.Do("click LobbyShopCloseButton", "wait 2");

		string screen = play.Screen;
		Assert.True(screen.IndexOf("[shown] PopupWelcome") < screen.IndexOf("[shown] PopupFreePackage"));
		Assert.DoesNotContain("[shown] PopupPushGift", screen);
		Assert.Single(new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", BonusType.WelcomeBonus).FindAsync().Result);

		// Back from a stage, the queue doesn't run again; on the next start the welcome bonus isn't offered.
		play.Do("click Stage01Button", "key escape", "click AlertYes", "wait 3");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Single(play.Screen.Split("[shown] PopupFreePackage").Skip(1));
		Assert.DoesNotContain("[shown] PopupWelcome", new Play(EnumPlatformType.Facebook, play.dataDir).Do("wait 3"));
	}

	[Fact]
	public void ACharactersGiftIsOfferedAndTakenWithItsCoins()
	{
		var gift = new GiftModel();
		Play play = Returning(() => {
			gift.potSendUser = ParseUser.CurrentUser;
			gift.potReceiveUser = ParseUser.CurrentUser;
			gift.point = 5000;
			gift.isReceive = 0;
			gift.characterID = 2;
			gift.sendDT = DateTime.Now;
			gift.SaveAsync().Wait();
		});
		RandomGameTests.Until(play, "[shown] PopupLobbyShop");
		play.Do("click LobbyShopCloseButton");
		RandomGameTests.Until(play, "[shown] PopupPushGift");
		Assert.Contains("GiftPointText: 5,000", play.Screen);
		GameObject[] characters = PopupSystemController.instance.popupPushGiftController.characterArr;
		Assert.True(characters[1].activeSelf);
		Assert.False(characters[0].activeSelf);

		play.Do("click GiftReceiveButton", "wait 1");

		Assert.Equal(5000L, UserController.instance.GetCoins());
		Assert.Equal(1, Stored(gift).Get<int>("isReceive"));
		Assert.Equal(5000L, Stored(ParseUser.CurrentUser).Get<long>("pointBalance"));
	}

	[Fact]
	public void TheShopGivesItsFreeCoinsUpToTheDaysCountAndTheOptionsSaveTheSound()
	{
		var play = new Play(EnumPlatformType.Facebook);
		play.Do("click ShopButton");
		Assert.Contains("ShopPriceText1: $ 49.99", play.Screen);
		for (int i = 0; i < BuildSettings.instance.MaxCountOfFreeBonus + 1; i++)
			play.Do("click ShopFreeCoinsButton", "wait 1");

		Assert.Equal(5, BuildSettings.instance.MaxCountOfFreeBonus);
		Assert.Equal(5000L, UserController.instance.GetCoins());
		Assert.Contains("ShopFreeCoinsButton (locked)", play.Do("show"));
		play.Do("key escape");
		Assert.False(BalanceController.instance.popupShopController.gameObject.activeSelf);

		play.Do("click OptionButton", "toggle SoundToggle", "wait 1");
		Assert.False(Stored(ParseUser.CurrentUser).Get<bool>("isSound"));
		Assert.Equal(0f, AudioListener.volume);
		play.Do("key escape");
		Assert.False(BalanceController.instance.popupOptionController.gameObject.activeSelf);
	}

	/// <summary>A new player owns character 1; the two toggles are one group, so picking one turns the other off.</summary>
	[Fact]
	public void TheProfileChangesToAnOwnedCharacterOnly()
	{
		Play play = Returning(() => { });
		play.Do("click ProfileButton");
		Assert.Contains("CharacterToggle2 is locked", play.Do("toggle CharacterToggle2"));
		play.Do("key escape");

		play = Returning(() => new UserCharacterModel { potUser = ParseUser.CurrentUser, characterID = (int)EnumCharacterType.Nara }.SaveAsync().Wait());
		play.Do("click ProfileButton", "toggle CharacterToggle2", "wait 1");

		Assert.Equal(2, Stored(ParseUser.CurrentUser).Get<int>("characterID"));
		Assert.True(PopupProfileController.instance.itemList[1].activeSelf);
		Assert.False(PopupProfileController.instance.tgCharacters[0].isOn);

		play.Do("toggle CharacterToggle1", "wait 1");
		Assert.Equal(1, Stored(ParseUser.CurrentUser).Get<int>("characterID"));
		Assert.False(PopupProfileController.instance.tgCharacters[1].isOn);
	}
}
