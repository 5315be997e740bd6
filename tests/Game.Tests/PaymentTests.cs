using System.Linq;
using Parse;
using Xunit;

// Purchases: an unpaid answer of each platform's store, a paid one from the shop on Facebook (with the video bonus
// after it) and on Amazon, and the stage offer bought on iOS, which that stage then offers no more; prices drawn
// digit by digit whatever the device's culture.
public class PaymentTests
{
	/// <summary>A new player on the platform, signed in, in the lobby after its queue of popups: the welcome bonus
	/// and the day's roulette taken, the package offers closed.</summary>
	static Play Lobby(EnumPlatformType platform)
	{
		var play = new Play(platform);
		if (platform != EnumPlatformType.Facebook)
			play.Do("click LoginFacebookButton");
		foreach (var (popup, button) in new[] { ("PopupWelcome", "WelcomeGetCoinsButton"), ("PopupFreePackage", "FreePackageCloseButton"), ("PopupLobbyShop", "LobbyShopCloseButton"), ("PopupRoulette", "RouletteSpinButton") })
		{
			RandomGameTests.Until(play, "[shown] " + popup);
			play.Do("click " + button);
		}
		play.Do("wait 10", "click RouletteOkButton", "wait 1");
		return play;
	}

	/// <summary>Runs the commands while the stores answer paid; returns what they printed.</summary>
	static string Paid(Play play, params string[] commands)
	{
		StoreBilling.answersPaid = true;
		try
		{
			return play.Do(commands);
		}
		finally
		{
			StoreBilling.answersPaid = false;
		}
	}

	/// <summary>The single payment saved, after checking that the store's row points at it.</summary>
	static PaymentModel Payment(object potPayment)
	{
		PaymentModel payment = new ParseQuery<PaymentModel>().FindAsync().Result.Single();
		Assert.Equal(payment.ObjectId, ((ParseObject)potPayment).ObjectId);
		return payment;
	}

	/// <summary>Shop row 4 is 130,000 coins at $ 9.99. Android and Amazon ask the player to try again; Facebook
	/// and iOS say nothing.</summary>
	[Theory]
	[InlineData(EnumPlatformType.Android, "[Payment Step 03] OnProductPurchased, result.isSuccess : False", true)]
	[InlineData(EnumPlatformType.Amazon, "[Payment Step 02] PurchaseResponse, status : FAILED, sku : coins_999", true)]
	[InlineData(EnumPlatformType.Facebook, "[Facebook Payment Step 01] Exception : 1383010 : User canceled the order.", false)]
	[InlineData(EnumPlatformType.IOS, null, false)]
	public void AnUnpaidPurchaseCreditsNothingAndIsLoggedOnItsPlatform(EnumPlatformType platform, string lastLog, bool retry)
	{
		Play play = Lobby(platform);
		long coins = UserController.instance.GetCoins();
		string shown = play.Do("click ShopButton", "click ShopBuyButton4", "wait 2");

		Assert.Equal(retry, shown.Contains("[shown] AlertPopup"));
		Assert.Equal(retry, shown.Contains("AlertMessage: " + Messages.MSG_PAYMENT_RETRY));
		Assert.Equal(coins, UserController.instance.GetCoins());
		Assert.Equal(0L, UserController.instance.UserModel.paymentCount);
		Assert.Empty(new ParseQuery<PaymentModel>().FindAsync().Result);
		var logs = ParseObject.GetQuery("TblLogPayment").FindAsync().Result.ToList();
		Assert.All(logs, row => Assert.Equal((int)platform, row.Get<int>("platformTypeID")));
		Assert.Equal(lastLog, logs.Select(row => row.Get<string>("log")).LastOrDefault());
	}

	/// <summary>Shop row 4 is 130,000 coins at $ 9.99 with a 2% video bonus.</summary>
	[Fact]
	public void APaidFacebookPurchaseIsSavedAndCreditedAndItsVideoAddsTheBonusPercent()
	{
		Play play = Lobby(EnumPlatformType.Facebook);
		long coins = UserController.instance.GetCoins();
		string shown = Paid(play, "click ShopButton", "click ShopBuyButton4", "wait 3");

		Assert.Contains("[shown] PopupShopBonus", shown);
		Assert.Contains("txtCoins: 130,000", shown);
		Assert.Contains("txtPercent: 2%", shown);
		Assert.Contains("txtCoinsTotal: 132,600", shown);
		PaymentFacebookModel facebook = new ParseQuery<PaymentFacebookModel>().FindAsync().Result.Single();
		PaymentModel payment = Payment(facebook.potPayment);
		Assert.Equal((130000L, 9.99f, (int)EnumPlatformType.Facebook), (payment.coins, payment.USD, payment.platformTypeID));
		Assert.Equal("fb_coins_999", facebook.productFacebookID);
		Assert.Equal(coins + 130000, UserController.instance.GetCoins());
		Assert.Equal(1L, UserController.instance.UserModel.paymentCount);

		Assert.Contains("[shown] PopupAdViewResult", play.Do("click btnWatchVideo", "wait 20"));
		play.Do("click btnGetCoins", "wait 2");

		TimeBonusModel bonus = new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", BonusType.PaymentBonus).FindAsync().Result.Single();
		Assert.Equal(2600L, bonus.point);
		Assert.True(bonus.isViewAd);
		Assert.Equal(BonusType.PaymentBonus, ParseObject.GetQuery("TblLogAllAdView").FindAsync().Result.Single().Get<string>("bonusType"));
		Assert.Equal(coins + 132600, UserController.instance.GetCoins());
		Assert.Contains("BalanceText: $ " + (coins + 132600).ToString("N0"), play.Screen);
		Assert.False(BalanceController.instance.popupShopController.gameObject.activeSelf);
	}

	/// <summary>Shop row 6 is 20,000 coins at $ 1.99, without a video bonus.</summary>
	[Fact]
	public void APaidAmazonPurchaseIsSavedWithItsAmazonRowAndCredited()
	{
		Play play = Lobby(EnumPlatformType.Amazon);
		long coins = UserController.instance.GetCoins();
		string shown = Paid(play, "click ShopButton", "click ShopBuyButton6", "wait 3");

		Assert.Contains("[shown] PopupShopBonus", shown);
		PaymentAmazonModel amazon = new ParseQuery<PaymentAmazonModel>().FindAsync().Result.Single();
		PaymentModel payment = Payment(amazon.potPayment);
		Assert.Equal((20000L, 1.99f, (int)EnumPlatformType.Amazon), (payment.coins, payment.USD, payment.platformTypeID));
		Assert.Equal(("coins_199", "SUCCESSFUL"), (amazon.sku, amazon.status));
		Assert.Equal(coins + 20000, UserController.instance.GetCoins());
		Assert.Equal(1L, UserController.instance.UserModel.paymentCount);

		play.Do("click btnCancel", "wait 1");
		Assert.False(BalanceController.instance.popupShopController.gameObject.activeSelf);
		Assert.Contains("BalanceText: $ " + (coins + 20000).ToString("N0"), play.Screen);
	}

	/// <summary>The stage offer is the platform's $ 14.99 package of 300,000 coins.</summary>
	[Fact]
	public void TheStageOfferBoughtOnIOSIsSavedWithTheStageAndNotOfferedThereAgain()
	{
		Play play = Lobby(EnumPlatformType.IOS);
		long coins = UserController.instance.GetCoins();
		Assert.Contains("[shown] StageProductPopup1", play.Do("click Stage01Button", "wait 1"));
		string shown = Paid(play, "click buyButton", "wait 3");

		Assert.Contains("txtCoins: 300,000", shown);
		PaymentIOSModel iOS = new ParseQuery<PaymentIOSModel>().FindAsync().Result.Single();
		Assert.Equal(14.99f, Payment(iOS.potPayment).USD);
		Assert.Equal("stage_1499", iOS.productIdentifier);
		Assert.Equal(coins + 300000, UserController.instance.GetCoins());
		play.Do("click btnCancel", "wait 1");
		Assert.True(StageProductPopupController.instance.GetProductPopupView().PopupClosed);

		// The next start loads the saved user: its stage list holds stage 1, whose entry offers nothing.
		string next = new Play(EnumPlatformType.IOS, play.dataDir).Do("click Stage01Button", "wait 3");
		Assert.Contains("[scene] Stage_01", next);
		Assert.Equal(new[] { 1 }, UserController.instance.UserModel.stagePaymentList.Select(stage => int.Parse(stage.ToString())));
		Assert.DoesNotContain("[shown] StageProductPopup", next);
	}

	/// <summary>Where the device writes 9,99 and 30.000, the prices of the lobby shop, the stage offer and the
	/// not-enough-coins pack, and the all-in video's coins, are still drawn digit by digit.</summary>
	[Fact]
	public void PricesAndCoinsAreDrawnWhateverTheDevicesCulture()
	{
		Play.InCulture("de-DE", () => {
			Play play = LobbyTests.Returning(() => { });
			RandomGameTests.Until(play, "[shown] PopupLobbyShop");
			Assert.Equal("9.99", BossTests.Price(PopupLobbyShopController.instance.buyPriceImage));

			play = SpinTests.Stage(user => {
				user.UserCoins = 700;
				user.betCoins = 50;
			});
			Assert.Equal("14.99", BossTests.Price(StageProductPopupController.instance.GetProductPopupView().buyPriceImage));
			play.Do("click closeButton", "click SpinButton", "wait 1");
			Assert.Equal("19.99", BossTests.Price(CommonUtils<NotEnoughCoinsPopupView>.FindOneFromAllObject().buyPriceImage));
			play.Do("click closeButton");

			UserController.instance.UserModel.UserCoins = 250;
			play.Do("click SpinButton", "wait 1", "click AlertYes", "wait 1", "click btnWatchVideo", "wait 20");
			UnityEngine.Transform digits = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject().objLayerPoint.transform;
			Assert.Equal(6, Enumerable.Range(0, digits.childCount).Count(i => digits.GetChild(i).gameObject.activeSelf));
		});
	}
}
