using System;
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The lobby's bonuses: the daily bonus roulette at the end of the popup queue and its streak of days; the time
// bonus's three steps, each open after the wait.
public class DailyBonusTests
{
	/// <summary>A new player in the lobby who takes the welcome coins and closes the free package and the lobby
	/// shop, so the queue comes to the daily bonus; before runs first.</summary>
	static Play Lobby(Action before)
	{
		var play = new Play(EnumPlatformType.Facebook);
		before();
		play.Do("click WelcomeGetCoinsButton", "click FreePackageCloseButton", "click LobbyShopCloseButton", "wait 1");
		return play;
	}

	/// <summary>A daily bonus taken the given days ago; the store keeps a createdAt given as ISO text.</summary>
	static void Daily(int daysAgo, long step, long point = 1000)
	{
		var row = new TimeBonusModel { bonusType = BonusType.DailyBonus, potUser = ParseUser.CurrentUser, step = step, point = point };
		row["createdAt"] = DateTime.UtcNow.AddDays(-daysAgo).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
		row.SaveAsync().Wait();
	}

	static List<TimeBonusModel> Rows(string bonusType)
	{
		return new ParseQuery<TimeBonusModel>().WhereEqualTo("potUser", ParseUser.CurrentUser).WhereEqualTo("bonusType", bonusType).OrderBy("createdAt").FindAsync().Result.ToList();
	}

	/// <summary>The days of the streak over only these days' rows (days ago, step); -1 when today's is taken.</summary>
	static int Streak(params (int daysAgo, long step)[] days)
	{
		foreach (TimeBonusModel row in Rows(BonusType.DailyBonus))
			row.DeleteAsync().Wait();
		foreach (var (daysAgo, step) in days)
			Daily(daysAgo, step);
		int count = -2;
		var callback = new CompleteCallback();
		callback.SetParseCallback((code, obj) => count = code == CompleteCallback.OK ? ((List<TimeBonusModel>)obj).Count : -1);
		TimeBonusService.instance.StartCoroutine(TimeBonusService.instance.GetLastDailyBonus(callback));
		Engine.Step();
		return count;
	}

	/// <summary>Whether a time bonus is open and its step, after a collect of the step the minutes ago.</summary>
	static (bool, int) TimeBonusAfter(long step, double minutesAgo)
	{
		new TimeBonusModel { bonusType = BonusType.TimeBonus, potUser = ParseUser.CurrentUser, step = step, point = 500, registDT = DateTime.Now.AddMinutes(-minutesAgo) }.SaveAsync().Wait();
		TimeBonusCanBean bean = null;
		var callback = new CompleteCallback();
		callback.SetParseCallback((code, obj) => bean = (TimeBonusCanBean)obj);
		TimeBonusService.instance.StartCoroutine(TimeBonusService.instance.GetLastTimeBonus(callback));
		Engine.Step();
		return (bean.isCanBonus, bean.openStepID);
	}

	[Fact]
	public void TheRouletteShowsTheStreakAndPaysTodaysCoinsTimesTheDrawnMultiplier()
	{
		int finished = 0;
		Play play = Lobby(() => {
			Daily(1, 1, 3000);
			PopupSystemController.instance.onFinishPopupSystem += () => finished++;
		});
		Assert.Contains("DailyBonusDay1: 3,000", play.Screen);
		Assert.Contains("DailyBonusDay2: 2,000", play.Screen);

		string spun = play.Do("click RouletteSpinButton", "wait 3");

		TimeBonusModel today = Rows(BonusType.DailyBonus).Last();
		Assert.Equal(2, today.step);
		Assert.Equal(2000 * today.multiple, today.point);
		Assert.Contains("DailyMultiText: x" + today.multiple, spun);
		Assert.Contains("BalanceText: $ " + (100000 + today.point).ToString("N0"), spun);
		Assert.DoesNotContain("DailyMultiText", play.Do("click RouletteOkButton", "show"));
		// The queue's end is raised once, when its last check starts, and not again when that popup closes.
		play.Do("wait 2");
		Assert.Equal(1, finished);
	}

	[Fact]
	public void TheStreakCountsConsecutiveDaysAndStartsOverAfterAGapOrTheFifthDay()
	{
		new Play(EnumPlatformType.Facebook);

		Assert.Equal(0, Streak());
		Assert.Equal(2, Streak((2, 1), (1, 2)));
		Assert.Equal(1, Streak((3, 1), (1, 1)));
		Assert.Equal(0, Streak((2, 1)));
		Assert.Equal(0, Streak((5, 1), (4, 2), (3, 3), (2, 4), (1, 5)));
		Assert.Equal(-1, Streak((1, 1), (0, 2)));
	}

	[Fact]
	public void TheTimeBonusPaysTheOpenStepOnceAndOpensTheNextAfterTheWait()
	{
		var play = new Play(EnumPlatformType.Facebook);

		Assert.Contains("BalanceText: $ 500", play.Do("click TimeBonusButton", "click TimeBonusCollectBtn", "wait 2"));
		Assert.InRange((DateTime.UtcNow - UserController.instance.UserModel.lastTimeBonusDT).TotalMinutes, 0, 1);
		Assert.Contains("TimeBonusButton is locked", play.Do("click TimeBonusButton"));

		BuildSettings.instance.PerTimeBonusMinute = 0;
		Assert.Contains("BalanceText: $ 1,500", play.Do("wait 61", "click TimeBonusButton", "click TimeBonusCollectBtn", "wait 2"));
		Assert.Equal(new long[] { 1, 2 }, Rows(BonusType.TimeBonus).Select(row => row.step));
	}

	[Fact]
	public void TheNextStepOpensAfterTheWaitAndTheThirdComesBackToTheFirst()
	{
		new Play(EnumPlatformType.Facebook);
		BuildSettings.instance.PerTimeBonusMinute = 2;

		Assert.Equal((true, 2), TimeBonusAfter(1, 3));
		Assert.Equal((true, 1), TimeBonusAfter(3, 2.5));
		Assert.Equal((false, 0), TimeBonusAfter(1, 1));
	}
}
