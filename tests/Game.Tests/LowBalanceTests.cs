using System.Linq;
using Parse;
using Xunit;

// A balance short of the total bet: the not-enough-coins offer once a stage, the bet lowered to one the balance
// affords, and below the lowest bet the all-in bonus, once a day, then the shop.
public class LowBalanceTests
{
	/// <summary>Stage 1 (30 lines) with the balance and the bet given, the stage offer closed.</summary>
	static Play Short(long coins, int betCoins)
	{
		Play play = SpinTests.Stage(user => {
			user.UserCoins = coins;
			user.betCoins = betCoins;
		});
		play.Do("click closeButton");
		return play;
	}

	/// <summary>700 coins can't pay 30 × 50 but more than 30 × 10: the first spin offers the $ 19.99 pack and
	/// charges nothing; the next lowers the bet to 20, the largest that 700 pays, and spins.</summary>
	[Fact]
	public void AShortBalanceIsOfferedThePackOnceThenTheBetStepsDownToOneItAffords()
	{
		Play play = Short(700, 50);

		Assert.Contains("[shown] NotEnoughCoinsPopup", play.Do("click SpinButton", "wait 1"));
		Assert.Equal(700L, UserController.instance.GetCoins());
		play.Do("click closeButton");

		string next = play.Do("click SpinButton", "wait 10");
		Assert.Contains("BetText: $ 20", next);
		Assert.Contains("TotalBetText: $ 600", next);
		Assert.Contains("BalanceText: $ 100", next);
		Assert.Equal((20, false), (UserController.instance.UserModel.betCoins, UserController.instance.UserModel.isMaxBet));
		Assert.Equal(1, UserController.instance.UserModel.totalSpinCount);
		Assert.Single(play.Screen.Split("[shown] NotEnoughCoinsPopup").Skip(1));
	}

	/// <summary>250 coins can't pay the lowest bet, 30 × 10. The all-in bonus is 10,000 coins, three times with
	/// its video.</summary>
	[Fact]
	public void BelowTheLowestBetTheAllInBonusIsGivenOnceADayAndTheVideoTriplesIt()
	{
		Play play = Short(250, 10);

		string alert = play.Do("click SpinButton", "wait 1");
		Assert.Contains("AlertMessage: " + Messages.MSG_BALANCE_LOW, alert);
		Assert.Contains("txtFreeCoins: 10,000", play.Do("click AlertYes", "wait 1"));
		Assert.Contains("[shown] PopupAdViewResult", play.Do("click btnWatchVideo", "wait 20"));
		play.Do("click btnGetCoins", "wait 3");

		Assert.Equal(250 + 30000L, UserController.instance.GetCoins());
		TimeBonusModel bonus = new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", BonusType.AllInBonus).FindAsync().Result.Single();
		Assert.Equal((30000L, true), (bonus.point, bonus.isViewAd));

		// Short again the same day: the bonus was taken, so the shop opens instead.
		UserController.instance.UserModel.UserCoins = 250;
		play.Do("click SpinButton", "wait 1");
		Assert.Contains("[shown] PopupShop\n", play.Do("click AlertYes", "wait 1").Replace("\r", ""));
		Assert.DoesNotContain("PopupAllin", play.Do("show"));
	}
}
