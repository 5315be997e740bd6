using System.Collections;
using System.Linq;
using System.Reflection;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The boss round (its title, the rounds spun by the push button, the result) and the paid retry offered after it.
public class BossTests
{
	const long Coins = 100000;

	/// <summary>A player in stage 1 (or another), the stage offer closed, whose next spin is forced into a boss round
	/// drawn from the seed; returns when the title has shown and the push button waits.</summary>
	internal static Play Boss(uint seed, EnumPlatformType platform = EnumPlatformType.Facebook, int stageNumber = 1)
	{
		Play play = SpinTests.Stage(platform: platform, stageNumber: stageNumber);
		play.Do("click closeButton");
		RNGController.rng = new NPack.MersenneTwister(seed);
		var configuration = new SlotSpinGenerateConfiguration();
		configuration.SetChangeReelStrip(EnumStripType.BOSS);
		SlotController.instance.Spin(configuration);
		play.Do("wait 12");
		return play;
	}

	/// <summary>Pushes through the boss rounds until the result shows, then closes it.</summary>
	internal static void PlayRounds(Play play)
	{
		for (int i = 0; i < 5 && !play.Screen.Contains("[shown] BossSystemResultPopup"); i++)
			play.Do("click PushButton", "wait 10");
		play.Do("click okButton", "wait 5");
	}

	/// <summary>Seed 34 wins 150 in the second round and 1,400 in the third, where the character's attack turns
	/// a boss into wilds.</summary>
	[Fact]
	public void ABossRoundSpinsItsRoundsByPushAndPaysTheirSummedWin()
	{
		Play play = Boss(34);
		Assert.Contains("button PushButton\n", play.Do("show").Replace("\r", ""));
		Assert.Contains("TotalWinText: $ 150", play.Do("click PushButton", "wait 10"));
		Assert.DoesNotContain("BossSystemResultPopup", play.Screen);

		string last = play.Do("click PushButton", "wait 20");
		Assert.Contains("[shown] BossSystemResultPopup", last);
		Assert.Contains("totalWinCoinsText: $ 1,550", last);
		Assert.Equal("numberSpriteForWinCount3", BossSystemResultView.instance.totalWinCountImage.sprite.name);
		Assert.False(OwnCharacterView.instance.CharacterAttacking);

		play.Do("click okButton", "wait 5");
		Assert.Equal(3, UserController.instance.UserModel.totalSpinCount);
		Assert.Equal(Coins - 3 * 300 + 1550, UserController.instance.GetCoins());
		Assert.Contains("BalanceText: $ 100,650", play.Screen);
	}

	[Fact]
	public void AnUnpaidRetryFailsAndPlayGoesOn()
	{
		Play play = Boss(1, EnumPlatformType.Android);
		PlayRounds(play);
		Assert.Contains("[shown] OnceAgainPopup", play.Screen);

		play.Do("click buyButton", "wait 2");
		Assert.Contains("buyButton (locked)", play.Do("show"));
		string[] logs = ParseObject.GetQuery("TblLogPayment").FindAsync().Result.Select(row => row.Get<string>("log")).ToArray();
		Assert.Contains(logs, log => log.Contains("Purchase Start") && log.Contains("USD=0.99") && log.Contains(OneShotPayType.BONUS_GAME_NOTHING));
		Assert.Contains(logs, log => log.Contains("OnProductPurchased, result.isSuccess : False"));

		play.Do("click closeButton", "wait 2");
		Assert.Equal(SlotState.READY, SlotController.instance.CurrentSlotState);
		Assert.Contains("button SpinButton", play.Do("show"));
		Assert.Empty(new ParseQuery<PaymentModel>().FindAsync().Result);
		Assert.Equal(Coins - 3 * 300, UserController.instance.GetCoins());
	}

	[Fact]
	public void APaidRetrySavesThePaymentAndStartsANewBossRound()
	{
		Play play = Boss(34, EnumPlatformType.Android);
		PlayRounds(play);
		long coins = UserController.instance.GetCoins();
		StoreBilling.answersPaid = true;
		try
		{
			play.Do("click buyButton", "wait 12");
		}
		finally
		{
			StoreBilling.answersPaid = false;
		}

		PaymentModel payment = new ParseQuery<PaymentModel>().FirstAsync().Result;
		Assert.Equal(2.99f, payment.USD);
		Assert.Equal(OneShotPayType.BONUS_GAME_UNDER_BIG_WIN, payment.oneShotPayType);
		Assert.Equal(0, payment.coins);
		Assert.Equal(payment.ObjectId, ((ParseObject)new ParseQuery<PaymentAndroidModel>().FirstAsync().Result.potPayment).ObjectId);
		Assert.Equal(1, UserController.instance.UserModel.paymentCount);

		Assert.Equal(4, UserController.instance.UserModel.totalSpinCount);
		Assert.Equal(coins - 300, UserController.instance.GetCoins());
		Assert.True(BossSpinSystemController.instance.CheckFirstBossGame());
		Assert.Contains("button PushButton\n", play.Do("show").Replace("\r", ""));
	}

	/// <summary>The digits and dots drawn under a price image, as text.</summary>
	internal static string Price(Image price)
	{
		return string.Concat(price.gameObject.GetComponentsInChildren<Image>().Where(digit => digit != price && digit.gameObject.activeSelf)
			.Select(digit => digit.sprite.name == "priceSpriteArr10" ? "." : digit.sprite.name.Substring("priceSpriteArr".Length)));
	}

	/// <summary>The big win is 30 lines × 10 × 10 = 3,000: a round that won nothing is offered again at 0.99,
	/// one under the big win at 2.99, a big win not at all. The price is drawn digit by digit, also where the
	/// device writes 0,99.</summary>
	[Fact]
	public void TheRetryCostsByTheRoundsWin()
	{
		Play.InCulture("de-DE", RetryCosts);
	}

	static void RetryCosts()
	{
		Play play = SpinTests.Stage();
		play.Do("click closeButton", "click SpinButton", "wait 5");
		MethodInfo checkOnceAgain = typeof(SlotController).GetMethod("CheckOnceAgain", BindingFlags.NonPublic | BindingFlags.Instance);
		OnceAgainPopupView popup = CommonUtils<OnceAgainPopupView>.FindOneFromAllObject();
		foreach ((long win, string price) in new[] { (0L, "0.99"), (2999L, "2.99"), (3000L, null) })
		{
			SlotController.instance.StartCoroutine((IEnumerator)checkOnceAgain.Invoke(SlotController.instance, new object[] { EnumStripType.BOSS, win }));
			play.Do("wait 2");
			Assert.Equal(price, popup.gameObject.activeSelf ? Price(popup.buyPriceImage) : null);
			play.Do("click closeButton");
		}
	}
}
