/*
 * Plays stages through Play, with coins added and the random generator reseeded by Stage, and
 * checks the screen text, the user model and the stored Parse rows. Spin and UntilSlowed attach
 * handlers to static events for the length of one action and remove them in finally. Calculate
 * builds a SlotSpinEntity by hand and runs SlotSpinCalculator on it directly, without reels, to
 * check line and bonus matching with chosen symbols.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// Slot play: a stage's start, the spin and its payout, the bet, auto spin, the strip modes, level up, the
// duplicate-login check and the analytics report.
public class SpinTests
{
	/// <summary>
	/// The test balance. The stored balance after leaving a stage with 500 added comes out at
	/// exactly 500, so the player starts from zero and these coins are the whole balance.
	/// </summary>
	const long Coins = 100000;

	/// <summary>A signed-in player with coins, in stage 1 (or another), whose spins draw from a fixed seed (the
	/// first spin of stage 1 pays 1,260) without the random box, whose game waits for the player.</summary>
	internal static Play Stage(Action<UserModel> before = null, EnumPlatformType platform = EnumPlatformType.Facebook, int stageNumber = 1, uint seed = 1)
	{
		var play = new Play(platform);
		// Only the Android build stops at the Login scene, so it needs the button before the lobby
		// is reached.
		if (platform == EnumPlatformType.Android)
			play.Do("click LoginFacebookButton");
		UserController.instance.IncrementCoins(Coins);
		if (before != null)
			before(UserController.instance.UserModel);
		BuildSettings.instance.EnableRandomBoxForAndroid = false;
		play.Do("click Stage0" + stageNumber + "Button");
		// The seed is set after the stage button, so draws made while the stage opens don't use up
		// the fixed sequence the spins rely on.
		RNGController.rng = new NPack.MersenneTwister(seed);
		return play;
	}

	/// <summary>Does the start, then waits until a bonus slowdown reaches the reel, in a plain or a multiply wild
	/// spin.</summary>
	internal static void UntilSlowed(Play play, int reel, Action start)
	{
		bool slowed = false;
		// The |= keeps slowed true once reel's event has come, even if later events name other
		// reels.
		Action<int> effect = index => slowed |= index == reel;
		// Both static events are watched because the slowdown can come from the plain or the
		// multiply wild spin controller; the finally block removes the handler so it doesn't stay
		// attached into later tests.
		SlotController.OnBonusableEffect += effect;
		MultiplyWildBonusGameSpinSystemController.OnBonusableEffect += effect;
		try
		{
			start();
			// At most 100 steps of 0.1 s, so about 10 seconds of game time.
			for (int i = 0; i < 100 && !slowed; i++)
				play.Do("wait 0.1");
		}
		finally
		{
			SlotController.OnBonusableEffect -= effect;
			MultiplyWildBonusGameSpinSystemController.OnBonusableEffect -= effect;
		}
	}

	/// <summary>Spins once and waits until the slot is ready again; returns the calculated result.</summary>
	static SlotSpinResultEntity Spin(Play play, string button = "SpinButton")
	{
		SlotSpinResultEntity result = null;
		// result stays null if no calculation completes during the click and waits.
		Action<SlotSpinResultEntity> completed = r => result = r;
		SlotSpinCalculator.CompletedCalculate += completed;
		try
		{
			play.Do("click " + button);
			// At most 60 half-second steps, about 30 seconds, and it ends early once the slot is
			// READY.
			for (int i = 0; i < 60 && SlotController.instance.CurrentSlotState != SlotState.READY; i++)
				play.Do("wait 0.5");
		}
		finally
		{
			SlotSpinCalculator.CompletedCalculate -= completed;
		}
		return result;
	}

	static int[] Shown(ReelController reel)
	{
		// The indexes come out in the order of GetActiveSymbols, and that order is compared item
		// by item with CalculateReelStrip.
		return reel.GetActiveSymbols().Select(symbol => symbol.GetComponent<SymbolEntity>().symbolIndex).ToArray();
	}

	[Fact]
	public void AStageStartsWithThePlayersBetOnItsLines()
	{
		// The total of 600 is the bet of 20 on each of the stage's 30 lines.
		string shown = Stage(user => user.betCoins = 20).Screen;

		Assert.Contains("BetText: $ 20", shown);
		Assert.Contains("TotalBetText: $ 600", shown);
		Assert.Contains("LevelText: LV 1", shown);
	}

	[Fact]
	public void ASpinChargesTheLinesStopsOnTheCalculatedSymbolsAndPaysTheWinIntoTheSavedBalance()
	{
		Play play = Stage();

		SlotSpinResultEntity result = Spin(play);

		// 99,700 is the 100,000 test coins less the 300 total bet.
		Assert.Contains("BalanceText: $ 99,700", play.Screen);
		List<ReelSpinEntity> reels = SlotController.instance.SlotSpinEntity.ReelSpinEntities;
		for (int i = 0; i < reels.Count; i++)
			Assert.Equal(reels[i].CalculateReelStrip, Shown(SlotController.instance.ReelEntities[i]));
		Assert.Equal(1260, result.TotalWinCoins);
		Assert.Equal(result.NormalMatchList.Sum(line => (long)line.PayoutCoins), result.TotalWinCoins);
		Assert.Contains("WinCoinsText: $ 1,260", play.Screen);
		Assert.Contains("BalanceText: $ 100,960", play.Screen);
		// 100,000 − 300 + 1,260 = 100,960, the same value as BalanceText above.
		Assert.Equal(Coins - 300 + 1260, UserController.instance.GetCoins());
		ParseServer.Restart();
		// The query runs after ParseServer.Restart, so it checks the balance the server still
		// holds after the restart, not only the in-memory user.
		Assert.Equal(Coins - 300 + 1260, ParseUser.Query.WhereEqualTo("username", Facebook.FacebookPlayer.id).FirstAsync().Result["pointBalance"]);
	}

	[Fact]
	public void TheStopButtonStopsTheReelsBeforeTheirTime()
	{
		Play play = Stage();
		// The stop is pressed 0.6 s into the spin; 1.6 s later every reel must be stopped.
		play.Do("click SpinButton", "wait 0.6", "click StopButton", "wait 1.6");

		Assert.True(SlotController.instance.ReelEntities.All(reel => reel.IsStopped()));
	}

	/// <summary>The game leaving the screen stops its time, so a running spin stands still until it returns.</summary>
	[Fact]
	public void APauseHoldsARunningSpinUntilTheGameResumes()
	{
		Play play = Stage();
		// Twenty seconds pass while paused and not one reel may stop; after resume, 12 seconds are
		// enough for all of them.
		play.Do("click SpinButton", "pause", "wait 20");
		Assert.False(SlotController.instance.ReelEntities.Any(reel => reel.IsStopped()));

		play.Do("resume", "wait 12");
		Assert.True(SlotController.instance.ReelEntities.All(reel => reel.IsStopped()));
	}

	/// <summary>Two bonus symbols by reel 3 (stage 2, seed 66) slow reel 4: its bonus spin time of 2 s is added to the
	/// cycles it has left, so it stops well before twice that time.</summary>
	[Fact]
	public void ABonusSlowdownAddsItsSpinTimeToTheCyclesTheReelHasLeft()
	{
		Play play = Stage(stageNumber: 2, seed: 66);
		// UntilSlowed returns as soon as the event names reel 4, so the 4 seconds below are
		// counted from the slowdown.
		UntilSlowed(play, 4, () => play.Do("click SpinButton"));
		play.Do("wait 4");
		// ReelEntities is indexed from zero, so index 3 is reel 4.
		Assert.True(SlotController.instance.ReelEntities[3].IsStopped());
	}

	[Fact]
	public void TheBetPopupSetsAnOpenBetAndKeepsTheLockedOnesOut()
	{
		Play play = Stage();
		play.Do("click BetButton");
		// Bet 4 opens at level 3, above the level-1 player here.
		Assert.Contains("BetLockLevelText4: LV 3", play.Do("show"));

		string chosen = play.Do("toggle BetToggle2");
		Assert.Contains("BetText: $ 20", chosen);
		Assert.Contains("TotalBetText: $ 600", chosen);
		Assert.Equal(20, UserController.instance.UserModel.betCoins);

		// Toggling the locked bet leaves the current bet at 20.
		Assert.Contains("BetToggle4 is locked", play.Do("click BetButton", "toggle BetToggle4"));
		Assert.Equal(20, SlotController.instance.CurrentBetCoins);
	}

	[Fact]
	public void AutoSpinSpinsAgainUntilItIsTurnedOff()
	{
		Play play = Stage();
		play.Do("toggle AutoSpinToggle", "click SpinButton", "wait 30");
		long spins = UserController.instance.UserModel.totalSpinCount;
		// Thirty seconds of auto spin must give at least three spins.
		Assert.True(spins >= 3);

		// The first 30 seconds let a spin already running end; the count must then stay the same
		// for the next 15.
		play.Do("toggle AutoSpinToggle", "wait 30");
		long stopped = UserController.instance.UserModel.totalSpinCount;
		play.Do("wait 15");
		Assert.Equal(stopped, UserController.instance.UserModel.totalSpinCount);
	}

	/// <summary>Each draw of a special strip mode keeps it for its keep count, then NORMAL_ROW returns; every
	/// reel's result is three running symbols of that mode's strip for the reel.</summary>
	[Fact]
	public void AStripModeIsDrawnAfterTheBetConditionAndKeptForItsKeepCount()
	{
		Stage();
		// The type and counts are read at each draw; the model is kept for its MinKeepCount and
		// MaxKeepCount.
		var modes = new List<(EnumStripType type, int current, int keep, ReelStripRateModel model)>();
		for (int spin = 0; spin < 600; spin++)
		{
			// Draws spin results straight from the generator, 600 times, without spinning reels.
			SlotSpinEntity entity = ReelStripGenerator.instance.GenerateSlotSpinEntity();
			ReelStripRateModel model = entity.ReelStripRateModel;
			modes.Add((model.StripType, model.CurrentKeepCount, model.RandomKeepCount, model));
			foreach (ReelSpinEntity reel in entity.ReelSpinEntities)
			{
				// Uses the first strip stored for this mode and reel.
				List<int> strip = ReelStripDataController.instance.GetAllReelStripData(model.StripType, reel.ReelIndex)[0].ReelStrip;
				for (int row = 0; row < 3; row++)
				{
					// The modulo wraps past the end of the strip: a strip of 20 with start 19
					// gives rows 19, 0 and 1.
					int symbol = strip[(reel.StartReelStripIndex + row) % strip.Count];
					// BOSS results are not required to match their strip.
					Assert.True(symbol == reel.CalculateReelStrip[row] || model.StripType == EnumStripType.BOSS);
				}
			}
		}

		// The first nine draws must all be NORMAL_ROW.
		Assert.All(modes.Take(9), mode => Assert.Equal(EnumStripType.NORMAL_ROW, mode.type));
		int special = 0;
		for (int i = 0; i < modes.Count; i++)
		{
			if (modes[i].type == EnumStripType.NORMAL_ROW)
				continue;
			special++;
			int keep = modes[i].keep;
			// A special run must start at count 1, and the draw k places later must have the same
			// type and count k + 1.
			Assert.Equal(1, modes[i].current);
			Assert.InRange(keep, modes[i].model.MinKeepCount, modes[i].model.MaxKeepCount);
			for (int k = 1; k < keep && i + k < modes.Count; k++)
				Assert.Equal((modes[i].type, k + 1), (modes[i + k].type, modes[i + k].current));
			// The check is skipped when the run reaches the end of the list.
			if (i + keep < modes.Count)
				Assert.Equal(EnumStripType.NORMAL_ROW, modes[i + keep].type);
			// With the loop's own increment this jumps to i + keep: keep 3 at i = 10 checks draws
			// 11 and 12, expects NORMAL_ROW at 13 and continues from 13.
			i += keep - 1;
		}
		// At least one special mode must come up in the 600 draws.
		Assert.True(special > 0);
	}

	[Fact]
	public void ALevelUpPaysItsBonusShowsTheLayerAndRaisesTheHighestBet()
	{
		// The experience of 6,800 at level 2 is what makes the spin below end in a level up;
		// isMaxBet lets the bet follow the highest bet.
		Play play = Stage(user => { user.level = 2; user.exp = 6800; user.betCoins = 30; user.isMaxBet = true; });

		bool layerShown = false;
		SlotSpinResultEntity result = null;
		Action<SlotSpinResultEntity> completed = r => result = r;
		SlotSpinCalculator.CompletedCalculate += completed;
		play.Do("click SpinButton");
		// The handler is removed right after the click step, so the calculation must already have
		// run within it; the coin check below reads result.
		SlotSpinCalculator.CompletedCalculate -= completed;
		for (int i = 0; i < 60 && !layerShown; i++)
		{
			play.Do("wait 0.25");
			layerShown = LevelUpController.instance.objLevelUpLayer.activeSelf;
		}

		Assert.True(layerShown);
		Assert.Equal(3, UserController.instance.UserModel.level);
		Assert.Contains("LevelText: LV 3", play.Screen);
		// 100,000 − 900 (30 on 30 lines) + the spin's win + a 3,000 level bonus.
		Assert.Equal(Coins - 900 + result.TotalWinCoins + 3000, UserController.instance.GetCoins());
		play.Do("wait 5");
		// Five seconds later the bet has risen to 50, a total of 50 × 30 = 1,500.
		Assert.Equal(50, SlotController.instance.CurrentBetCoins);
		Assert.Contains("BetText: $ 50", play.Screen);
		Assert.Contains("TotalBetText: $ 1,500", play.Screen);
		Assert.False(LevelUpController.instance.objLevelUpLayer.activeSelf);
	}

	/// <summary>Level 2 begins past 3,000 experience.</summary>
	[Fact]
	public void ALevelIsReachedOnlyPastItsExperienceAndCheckedOnce()
	{
		Stage(user => user.exp = 2700);

		// 2,700 + 300 = 3,000 is not past the threshold, so the level stays 1.
		UserController.instance.AddExp(300);
		Assert.Equal(1, UserController.instance.UserModel.level);
		Assert.False(LevelUpController.instance.CheckUserLevelUp());

		// 3,001 is past it, so level 2 follows; the level up is reported once and the next check
		// is false.
		UserController.instance.AddExp(1);
		Assert.Equal(2, UserController.instance.UserModel.level);
		Assert.True(LevelUpController.instance.CheckUserLevelUp());
		Assert.False(LevelUpController.instance.CheckUserLevelUp());
	}

	[Fact]
	public void ALaterLoginOnAnotherDeviceStopsTheSpinsAndLogsOut()
	{
		Play play = Stage(platform: EnumPlatformType.Android);
		// A device row for the same user with another token stands for a login elsewhere.
		var device = new UserDeviceModel { potUser = ParseUser.CurrentUser, deviceType = "Android", deviceToken = "another-device" };
		device.SaveAsync().Wait();

		// The first spin still runs; the check stops the second click, which adds no spin to the
		// count.
		Spin(play);
		long spins = UserController.instance.UserModel.totalSpinCount;
		Assert.Contains(Messages.MSG_LOGIN_DUPLICATE, play.Do("click SpinButton"));
		Assert.Equal(spins, UserController.instance.UserModel.totalSpinCount);

		// Confirming the alert signs the user out and goes back to the Login scene.
		play.Do("click AlertYes");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Null(ParseUser.CurrentUser);
	}

	[Fact]
	public void ASpinReportsItsWinToTheAnalyticsLog()
	{
		Play play = Stage();
		// DebugMode is turned on and the console is redirected to capture the log; both are
		// restored in finally so later tests see neither.
		BuildSettings.instance.DebugMode = true;
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Spin(play);
		}
		finally
		{
			Console.SetOut(console);
			BuildSettings.instance.DebugMode = false;
		}

		Assert.Contains("[INFO][Unknown] [GoogleAnalytics] SubmitWinCoins user=" + UserController.instance.UserModel.UserID + " nickName=Local Player stage=1", log.ToString());
		Assert.Contains("[DEBUG][Unknown] Show Slot Spin Result", log.ToString());
	}

	static SlotSpinResultEntity Calculate(int[] top, int[] middle, int[] bottom, MultiplyWildBonusEntity multiplyWild = null)
	{
		// A bet of 10 on 30 lines; the SlotController is only read for its configuration.
		var entity = new SlotSpinEntity { SlotCommonConfiguration = SlotController.instance.commonConfiguration, BetCoins = 10, BetLines = 30, MultiplyWildEntity = multiplyWild };
		for (int reel = 0; reel < 5; reel++)
			entity.AddReelSpinEntity(new ReelSpinEntity { ReelIndex = reel + 1, CalculateReelStrip = new[] { top[reel], middle[reel], bottom[reel] } });
		return SlotSpinCalculator.instance.Calculate(entity);
	}

	/// <summary>Symbol 1 pays 5, 15 and 50 for three, four and five; wild is 40 and bonus 10. The rows above and
	/// below hold symbols that no line can match.</summary>
	[Fact]
	public void ALinePaysFromTheLeftWithWildsForItsSymbolAndTheMultiplyWildReelMultipliesIt()
	{
		Stage();
		int[] top = { 2, 3, 4, 5, 6 }, bottom = { 7, 8, 11, 12, 13 };

		// Wild, 1, 1 on the middle row is three of symbol 1 counted through the wild: 5 × bet 10 =
		// 50.
		NormalMatchLineResult line = Calculate(top, new[] { 40, 1, 1, 5, 6 }, bottom).NormalMatchList.Single(match => match.MatchPayLine.LineNumber == 1);
		Assert.Equal(1, line.MatchSymbol);
		Assert.Equal(3, line.MatchCount);
		Assert.True(line.HasWildSymbol);
		Assert.Equal(50, line.PayoutCoins);

		// A 5 on reel 1 breaks the line from the left, so the four 1s after it pay nothing; no
		// match gives null, not an empty list.
		Assert.Null(Calculate(top, new[] { 5, 1, 1, 1, 1 }, bottom).NormalMatchList);

		// The wild on reel 3 with value 2 joins five 1s: 50 × 2 × bet 10 = 1,000.
		SlotSpinResultEntity multiplied = Calculate(top, new[] { 1, 1, 40, 1, 1 }, bottom, new MultiplyWildBonusEntity { MultiplyWildReelIndex = 3, MultiplyWildValue = 2 });
		line = multiplied.NormalMatchList.Single(match => match.MatchPayLine.LineNumber == 1);
		Assert.Equal(5, line.MatchCount);
		Assert.Equal(50 * 2 * 10, line.PayoutCoins);
		Assert.Equal(multiplied.NormalMatchList.Sum(match => (long)match.PayoutCoins), multiplied.TotalWinCoins);
		// All five middle-row positions (Y = 1) are reported as matched.
		Assert.Equal(5, multiplied.AllNormalMatchSymbolList.Count(position => position.Y == 1));

		// Each of the hundred lines has its own rows, so one row pattern pays once.
		SlotController.instance.commonConfiguration.limitMatchLineNumber = 100;
		List<NormalMatchLineResult> bottomRow = Calculate(top, new[] { 7, 8, 11, 12, 13 }, new[] { 1, 1, 1, 1, 5 }).NormalMatchList;
		Assert.Single(bottomRow, match => match.MatchPayLine.ReelPositions.SequenceEqual(new[] { 3, 3, 3, 3, 1 }));
	}

	[Fact]
	public void ThreeBonusSymbolsAnywhereMakeABonusMatchAndTwoDoNot()
	{
		Stage();
		int[] middle = { 2, 3, 4, 5, 6 }, bottom = { 7, 8, 11, 12, 13 };

		// Three 10s on the top row of reels 2 to 4 give X 1, 2 and 3 and Y 0, so both coordinates
		// count from zero.
		BonusMatchResult bonus = Calculate(new[] { 1, 10, 10, 10, 1 }, middle, bottom).BonusMatch;
		Assert.Equal(3, bonus.MatchCount);
		Assert.Equal(new[] { 1, 2, 3 }, bonus.BonusSymbolPositionList.Select(position => position.X));
		Assert.All(bonus.BonusSymbolPositionList, position => Assert.Equal(0, position.Y));
		// Two bonus symbols give null.
		Assert.Null(Calculate(new[] { 1, 10, 1, 10, 1 }, middle, bottom).BonusMatch);
	}
}
