/*
 * Starts the game through Play for Android or Facebook and checks the scene reached, the screen
 * text and the rows the local Parse server keeps. A second Play given the first one's dataDir
 * starts a new run on the same local data, which is how the kept session, the version row and the
 * bonus rows are tested. Some tests change server rows or the store file between runs to steer the
 * next start.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The start: loading, the network and version checks, sign-in and the kept session, the user's data and the
// local cache, the scene changes between lobby and stages.
public class StartTests
{
	/// <summary>
	/// Restarts the server before the query so the row is read as the server holds it afterwards.
	/// </summary>
	static ParseObject StoredUser()
	{
		ParseServer.Restart();
		return ParseUser.Query.WhereEqualTo("username", Facebook.FacebookPlayer.id).FirstAsync().Result;
	}

	[Fact]
	public void ANewPlayerSignsInOnTheLoginSceneAndTheNextRunKeepsTheSession()
	{
		var first = new Play(EnumPlatformType.Android);
		Assert.Equal("Login", Application.loadedLevelName);

		first.Do("click LoginFacebookButton");

		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(Facebook.FacebookPlayer.name, StoredUser()["nickName"]);
		Assert.Equal(2, BuildSettings.instance.PackageTypeID_FreeOpen);
		Assert.DoesNotContain("AlertPopup", first.Screen);
		// Saves a character row before the second run, so that run must load it with the kept
		// session.
		new UserCharacterModel { potUser = ParseUser.CurrentUser, characterID = (int)EnumCharacterType.Nara }.SaveAsync().Wait();

		// Reusing dataDir makes this run start from the first run's saved session.
		var second = new Play(EnumPlatformType.Android, first.dataDir);
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.DoesNotContain("[scene] Login", second.Screen);
		Assert.Equal(Facebook.FacebookPlayer.id, UserController.instance.UserModel.UserID);
		Assert.True(UserController.instance.IsExistCharacter(EnumCharacterType.Nara));
	}

	[Fact]
	public void AFacebookBuildSignsInWithoutTheLoginScene()
	{
		var play = new Play(EnumPlatformType.Facebook);

		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.DoesNotContain("[scene] Login", play.Screen);
		Assert.Equal((long)EnumUserType.Facebook, StoredUser()["userTypeID"]);
	}

	[Fact]
	public void AKeptSessionThatNoLongerSignsInIsLoggedOutToTheLoginScene()
	{
		var first = new Play(EnumPlatformType.Facebook);
		ParseUser user = ParseUser.CurrentUser;
		// Changing the password on the server makes the kept session fail to sign in on the next
		// run.
		user.Password = "changed elsewhere";
		user.SaveAsync().Wait();

		new Play(EnumPlatformType.Android, first.dataDir);

		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Null(ParseUser.CurrentUser);
	}

	[Fact]
	public void OfflineTheNetworkAlertHoldsTheLoadingUntilTheBackKeyGoesOn()
	{
		var play = new Play(EnumPlatformType.Android, online: false);
		Assert.Contains("[text] AlertMessage: " + Messages.MSG_UNAVAILBLE_NETWORK, play.Screen);
		Assert.Equal("Loading", Application.loadedLevelName);

		// YES retries the check; still offline, the alert comes back after 6 seconds and the scene
		// stays Loading.
		string retried = play.Do("click AlertYes", "wait 6");
		Assert.Contains("[shown] AlertPopup", retried);
		Assert.Equal("Loading", Application.loadedLevelName);

		// The back key lets the loading go on, and the Android build moves to the Login scene.
		play.Do("key escape");
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void ARequiredUpdateKeepsTheLoadingWaiting()
	{
		var first = new Play(EnumPlatformType.Android);
		// A newer version row marked as required makes the next start stop at the update alert.
		new ParseObject("TblAppVersion") { ["platformTypeID"] = 1, ["appVersion"] = "1.1", ["appVersionInteger"] = 110, ["requiredUpdate"] = 1 }.SaveAsync().Wait();

		var play = new Play(EnumPlatformType.Android, first.dataDir);
		Assert.Contains("[text] AlertMessage: " + Messages.MSG_UPDATE_REQUIRE, play.Screen);
		// The alert has YES but no cancel, and after YES the scene still stays Loading.
		Assert.Contains("button AlertYes", play.Do("show"));
		Assert.DoesNotContain("AlertCancel", play.Do("show"));

		play.Do("click AlertYes", "wait 10");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstLoadingStartsTheAds()
	{
		new Play(EnumPlatformType.Android);

		Assert.True(Advertisement.isInitialized);
		Assert.True(AdsInitializer.instance.IsReadyAdvertise(false));
	}

	[Fact]
	public void TheLoginFillsTheLocalCacheFromTheCodeTables()
	{
		new Play(EnumPlatformType.Facebook);

		LocalDataService cache = LocalDataService.GetInstance();
		var betCoins = cache.GetBetCoinsEntityList().Select(bet => bet.Coins).ToList();
		Assert.Equal(ParseObject.GetQuery("TblCodeBetCoin").CountAsync().Result, betCoins.Count);
		// The cached bet coins must match the table row count and already be in ascending order.
		Assert.Equal(betCoins.OrderBy(coins => coins), betCoins);
		Assert.Equal(1, cache.GetCurrentLevelInfo(0).ID);
		Assert.Equal(3, cache.GetBonusEntityList(BonusType.BonusGame).Count);
		Assert.NotEmpty(cache.GetPaymentTypeEntityList(EnumPlatformType.Facebook, EnumPaymentType.Event, BuildSettings.instance.PackageTypeID_FreeOpen));
	}

	/// <summary>Yesterday's five free coins, kept in the user as its count, don't lock the shop's free coins of a
	/// new day: the login counts today's free bonuses alone.</summary>
	[Fact]
	public void ALoginGivesTheUserTodaysCountOfFreeBonuses()
	{
		var first = new Play(EnumPlatformType.Facebook);
		// DateTime.Today.AddHours(-1) is 23:00 yesterday, so five free bonuses fall before today
		// and one after; the TimeBonus row is another type.
		var rows = Enumerable.Repeat((BonusType.FreeBonus, DateTime.Today.AddHours(-1)), 5).Append((BonusType.FreeBonus, DateTime.Now)).Append((BonusType.TimeBonus, DateTime.Now));
		foreach (var (bonusType, registDT) in rows)
			new TimeBonusModel { potUser = ParseUser.CurrentUser, bonusType = bonusType, registDT = registDT }.SaveAsync().Wait();
		// The user is saved with a count of 5 that the next login must replace with 1.
		UserController.instance.UserModel.countOfFreeBonus = 5;
		ParseUser.CurrentUser.SaveAsync().Wait();

		var play = new Play(EnumPlatformType.Facebook, first.dataDir);

		Assert.Equal(1, UserController.instance.UserModel.countOfFreeBonus);
		Assert.True(BalanceController.instance.newMarkShop.activeSelf);
		Assert.DoesNotContain("ShopFreeCoinsButton (locked)", play.Do("click ShopButton", "show"));
	}

	[Fact]
	public void ThePushServiceLivesThroughTheSceneChanges()
	{
		new Play(EnumPlatformType.Facebook);

		Assert.Equal("Lobby", Application.loadedLevelName);
		// The push service must still be active in the lobby after the scene changes, and time
		// must run at normal speed.
		Assert.True(ParsePushService.instance != null && ParsePushService.instance.gameObject.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheLobbyOpensEachStageWithItsReelsFilledAndTheBackKeyReturns()
	{
		var play = new Play(EnumPlatformType.Facebook);
		Assert.Equal("Lobby", Application.loadedLevelName);

		for (int stageNumber = 1; stageNumber <= 3; stageNumber++)
		{
			play.Do("click Stage0" + stageNumber + "Button");

			Assert.Equal("Stage_0" + stageNumber, Application.loadedLevelName);
			Assert.False(LoadingController.instance.gameObject.activeSelf);
			Assert.Equal(stageNumber, SlotController.instance.commonConfiguration.stageNumber);
			// The symbol ids with a payout row for this stage.
			var paid = ParseObject.GetQuery(PayoutModel.PARSE_TABLE_NAME).WhereEqualTo("stage_number", stageNumber).FindAsync().Result.Select(row => row.Get<int>("symbol_id")).ToList();
			foreach (ReelController reel in SlotController.instance.gameObject.GetComponentsInChildren<ReelController>())
			{
				SymbolEntity[] symbols = reel.gameObject.GetComponentsInChildren<SymbolEntity>();
				Assert.True(symbols.Length >= 3);
				// Every symbol on every reel must be one of the stage's paid symbols.
				Assert.All(symbols, symbol => Assert.Contains(symbol.symbolIndex, paid));
			}

			// The back key first shows the leave alert; YES returns to the lobby before the next
			// stage.
			Assert.Contains(Messages.MSG_OUT_STAGE, play.Do("key escape"));
			play.Do("click AlertYes");
			Assert.Equal("Lobby", Application.loadedLevelName);
		}
	}

	/// <summary>The server's store can't be written, so each save of the user fails: after the tries, the alert
	/// tells so, and YES tries again.</summary>
	[Fact]
	public void AFailedSaveOnTheWayBackFromAStageIsToldAndTriedAgain()
	{
		Play play = SpinTests.Stage();
		string store = Path.Combine(play.dataDir, "parse-store.json");
		// A directory in place of the store file makes every write to it fail.
		File.Delete(store);
		Directory.CreateDirectory(store);

		// Back, YES, then 15 seconds of failed tries before the network alert; the lobby is not
		// reached.
		Assert.Contains("[text] AlertMessage: " + Messages.MSG_UNAVAILBLE_NETWORK, play.Do("key escape", "click AlertYes", "wait 15"));
		Assert.NotEqual("Lobby", Application.loadedLevelName);

		// With the directory gone, YES tries again and the save goes through.
		Directory.Delete(store);
		play.Do("click AlertYes", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(UserController.instance.GetCoins(), StoredUser()["pointBalance"]);
	}

	[Fact]
	public void TheBackKeyClosesAnOpenPopupBeforeItOffersToLeave()
	{
		var play = new Play(EnumPlatformType.Facebook);
		play.Do("click Stage01Button");
		play.Do("click ShopButton");
		GameObject popup = BalanceController.instance.popupShopController.gameObject;
		Assert.True(popup.activeSelf);

		// With the shop open, the first back key only closes the popup; the second asks about
		// leaving.
		string closing = play.Do("key escape");

		Assert.False(popup.activeSelf);
		Assert.DoesNotContain(Messages.MSG_OUT_STAGE, closing);
		Assert.Contains(Messages.MSG_OUT_STAGE, play.Do("key escape"));
	}

	[Fact]
	public void LeavingAStageSavesTheUser()
	{
		var play = new Play(EnumPlatformType.Facebook);
		play.Do("click Stage03Button");
		UserController.instance.IncrementCoins(500);

		play.Do("key escape", "click AlertYes");

		Assert.Equal("Lobby", Application.loadedLevelName);
		// The stored balance is exactly 500, the coins added in the stage, so leaving the stage
		// saved the user.
		Assert.Equal(500L, StoredUser()["pointBalance"]);
	}
}
