/*
 * Drives seeded stages through their bonus rounds with Play commands and checks what each round
 * pays: the balance, the single saved TblTimeBonus row and the texts on screen. PickBonusGame and
 * FreeSpins bring a stage to its result popup, and UntilReady closes popups until the slot is
 * READY again. Handlers on static game events record what happens mid-run and are removed in
 * finally, because the engine world and its static events outlive one test. The balance checks
 * expect 100000, less 300 for the stage's spin, plus the round's total. The last two tests call
 * the score and free-spin draws directly instead of playing.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The stages' bonus rounds that three bonus symbols start: the pick bonus game of stage 1 and its result, collected
// or doubled by a video, the free spins of stage 2 and the multiply-wild round of stage 3; the bonus score and the
// free-spin count they rest on.
public class BonusGameTests
{
	/// <summary>Stage 1 after a first spin (seed 8) with three bonus symbols, through its five pushed reels to the
	/// result popup.</summary>
	static Play PickBonusGame()
	{
		Play play = SpinTests.Stage(seed: 8);
		play.Do("click SpinButton");
		// Capped at 60 pushes, so a run that never shows the result popup returns instead of
		// hanging, and then fails in the caller's assertions.
		for (int i = 0; i < 60 && !play.Screen.Contains("[shown] BonusGameResultPopup"); i++)
			play.Do("click PushButton", "wait 1");
		return play;
	}

	static BonusGameResult Result()
	{
		return BonusGameView.instance.bonusGameResultView.BonusGameResult;
	}

	static ParseObject BonusRow()
	{
		ParseServer.Restart();
		// Single requires exactly one BonusGame row, so a collect that saved twice or not at all
		// fails here.
		return ParseObject.GetQuery("TblTimeBonus").WhereEqualTo("bonusType", BonusType.BonusGame).FindAsync().Result.Single();
	}

	static void UntilReady(Play play)
	{
		// Keeps clicking closeButton while the slot is not READY or the once-again popup is still
		// active, for at most 60 passes.
		for (int i = 0; i < 60 && (SlotController.instance.CurrentSlotState != SlotState.READY || OnceAgainPopupView.instance.gameObject.activeSelf); i++)
			play.Do("click closeButton", "wait 0.5");
	}

	[Fact]
	public void ThreeBonusSymbolsStartThePickBonusGameWhosePushedReelsAddUpToTheCollectedResult()
	{
		bool musicPlayed = false;
		// Sampled each time a symbol effect starts, when the bonusGame clip must already be
		// playing on one of the controller's audio sources; the |= keeps a single hit true through
		// later calls.
		System.Action<BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE> reveal = type => musicPlayed |= BonusGameSystemSoundController.instance.gameObject.GetComponents<AudioSource>().Any(source => source.clip.name == "bonusGame" && source.isPlaying);
		SymbolsEffectController.OnStartSymbolEffect += reveal;
		Play play;
		try
		{
			play = PickBonusGame();
		}
		finally
		{
			// Removing the handler in finally keeps it off the static event even when the run
			// throws, so later tests in the process never call it.
			SymbolsEffectController.OnStartSymbolEffect -= reveal;
		}

		BonusGameResult result = Result();
		Assert.True(result.SumCoins > 0);
		Assert.Contains("[text] TotalWinText: $ " + result.SumCoins.ToString("N0"), play.Screen);
		// The summary shows the same factors as TotalCoins: a sum of 50 and a multiple of 3 read
		// "10 X 50 X 3" and give 1,500.
		Assert.Contains("summaryText: 10 X " + result.SumCoins.ToString("N0") + " X " + result.MultipleValue, play.Screen);
		Assert.Equal(result.SumCoins * 10 * result.MultipleValue, result.TotalCoins);
		Assert.True(musicPlayed);

		play.Do("click okButton");
		UntilReady(play);
		Assert.Equal(100000 - 300 + result.TotalCoins, UserController.instance.GetCoins());
		Assert.Equal(result.TotalCoins, BonusRow().Get<long>("point"));
		Assert.False(BonusGameView.instance.bonusGameResultView.gameObject.activeSelf);
	}

	[Fact]
	public void TheBonusResultsVideoDoublesTheCollectedCoins()
	{
		Play play = PickBonusGame();
		long total = Result().TotalCoins;

		// The video path goes through the ad result, where btnGetCoins pays twice the total, and
		// the saved row records that an ad was viewed.
		play.Do("click watchingVideoButton");
		RandomGameTests.Until(play, "[shown] PopupAdViewResult");
		Assert.Contains("[shown] FBWatchingVideoPopup", play.Screen);
		play.Do("click btnGetCoins");
		UntilReady(play);

		Assert.Equal(100000 - 300 + total * 2, UserController.instance.GetCoins());
		ParseObject row = BonusRow();
		Assert.Equal(total * 2, row.Get<long>("point"));
		Assert.True(row.Get<bool>("isViewAd"));
	}

	/// <summary>The free bonus's count into the balance ends while the result popup is open; the popup stays open
	/// and its own collect still pays its total.</summary>
	[Fact]
	public void TheResultPopupStaysOpenThroughTheFreeBonusVideoAndStillPaysItsTotal()
	{
		Play play = PickBonusGame();
		long total = Result().TotalCoins;

		play.Do("click WatchFreeBonusButton", "click btnWatchingVideo");
		RandomGameTests.Until(play, "[shown] PopupAdViewResult");
		play.Do("click btnGetCoins", "wait 3");
		// Read after the free bonus video has paid, so the final check isolates the popup's own
		// total from that other payout.
		long balance = UserController.instance.GetCoins();
		Assert.True(BonusGameView.instance.bonusGameResultView.gameObject.activeSelf);

		play.Do("click okButton");
		UntilReady(play);
		Assert.Equal(balance + total, UserController.instance.GetCoins());
		Assert.Equal(total, BonusRow().Get<long>("point"));
	}

	/// <summary>Stage 2 after a first spin (seed 66) with three bonus symbols: the bomb is tapped and the free spins
	/// run to their result popup. Returns the calculated free spins.</summary>
	static List<SlotSpinResultEntity> FreeSpins(Play play, List<int> bombedReels = null)
	{
		var freeSpins = new List<SlotSpinResultEntity>();
		// Keeping only results calculated on the FREE_SPIN strip makes Count the number of free
		// spins played.
		System.Action<SlotSpinResultEntity> completed = result => { if (result.ReelStripRateModel.StripType == EnumStripType.FREE_SPIN) freeSpins.Add(result); };
		// bombedReels is optional; the ?. makes the handler do nothing when the caller passes
		// none.
		System.Action<int> boom = reel => bombedReels?.Add(reel);
		SlotSpinCalculator.CompletedCalculate += completed;
		FreeSpinReelEffectView.OnStartLongBoomEffect += boom;
		try
		{
			play.Do("click SpinButton", "wait 8");
			// Taps the bonus symbol once a second until GetFreeSpinEntity(2) returns an entity, at
			// most 20 times.
			for (int i = 0; i < 20 && UserController.instance.GetFreeSpinEntity(2) == null; i++)
				play.Do("tap BonusSymbol(Clone)", "wait 1");
			RandomGameTests.Until(play, "[shown] FreeSpinSystemResultPopup", 90);
		}
		finally
		{
			SlotSpinCalculator.CompletedCalculate -= completed;
			FreeSpinReelEffectView.OnStartLongBoomEffect -= boom;
		}
		return freeSpins;
	}

	[Fact]
	public void TheBombedBonusSymbolsStartFreeSpinsThatSpinByThemselvesDropWildsAndPayTheirTotal()
	{
		Play play = SpinTests.Stage(stageNumber: 2, seed: 66);
		var bombedReels = new List<int>();
		List<SlotSpinResultEntity> freeSpins = FreeSpins(play, bombedReels);

		// Three bonus symbols on a normal strip give the free spins of three picks.
		Assert.Equal(5, freeSpins.Count);
		// Distinct because a reel may be reported more than once; on seed 66 the bombed reels are
		// 2, 3 and 4.
		Assert.Equal(new[] { 2, 3, 4 }, bombedReels.Distinct().OrderBy(reel => reel));
		long total = freeSpins.Sum(result => result.TotalWinCoins);
		// The popup's total is the sum over every free spin, e.g. wins of 0, 40 and 100 show $
		// 140.
		Assert.Contains("totalWinCoinsText: $ " + total.ToString("N0"), play.Screen);
		Assert.Equal(100000 - 300 + total, UserController.instance.GetCoins());
		// The entity is already gone when the result popup shows, before okButton.
		Assert.Null(UserController.instance.GetFreeSpinEntity(2));

		play.Do("click okButton");
		UntilReady(play);
		Assert.False(SlotController.instance.CurrentOnAutoSpin);
		Assert.Equal(5, freeSpins.Count);
	}

	[Fact]
	public void ATapTouchesTheBonusSymbolOnTheReelsBeforeAnEarlierMadeOneOffScreen()
	{
		Play play = SpinTests.Stage(stageNumber: 2, seed: 66);
		play.Do("click SpinButton", "wait 15");
		// Off-screen symbols wait under the slot's _SymbolObjectsPool child; the earliest-made
		// pooled bonus symbol has a lower instance ID than the one on the reels, as the next
		// assertion requires.
		Transform pool = SlotController.instance.transform.Cast<Transform>().Single(child => child.name == "_SymbolObjectsPool");
		GameObject offScreen = pool.Cast<Transform>().Select(symbol => symbol.gameObject).Where(symbol => symbol.name == "BonusSymbol(Clone)").OrderBy(symbol => symbol.GetInstanceID()).First();
		Assert.True(Object.FindObjectsOfType<GameObject>().First(symbol => symbol.name == "BonusSymbol(Clone)").GetInstanceID() > offScreen.GetInstanceID());
		// Activating the pooled symbol sets up the case the test name describes: both symbols are
		// active, the pooled one made earlier, and the tap must still reach the one on the reels
		// and start the free spins.
		offScreen.SetActive(true);

		play.Do("tap BonusSymbol(Clone)", "wait 2");
		Assert.NotNull(UserController.instance.GetFreeSpinEntity(2));
	}

	[Fact]
	public void APaidRetryStartsTheFreeSpinsAgainWithTheOrangeChanceCount()
	{
		Play play = SpinTests.Stage(platform: EnumPlatformType.Android, stageNumber: 2, seed: 66);
		play.Do("click closeButton");
		FreeSpins(play);
		play.Do("click okButton");
		RandomGameTests.Until(play, "[shown] OnceAgainPopup");
		EnumStripType before = EnumStripType.NONE;
		// The title event samples the strip at the moment the retried free spins announce
		// themselves.
		System.Action title = () => before = SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType;
		// answersPaid makes StoreBilling report the purchase as paid; it is reset in finally so
		// later tests see unpaid purchases again.
		StoreBilling.answersPaid = true;
		FreeSpinSystemView.OnShowFreeSpinTitle += title;
		try
		{
			play.Do("click buyButton", "wait 12");
		}
		finally
		{
			StoreBilling.answersPaid = false;
			FreeSpinSystemView.OnShowFreeSpinTitle -= title;
		}

		Assert.Equal(EnumStripType.CHANCE_ORANGE, before);
		FreeSpinEntity again = UserController.instance.GetFreeSpinEntity(2);
		// The orange chance strip draws 10, 15 or 25 free spins, the set the last test collects
		// over 200 draws.
		Assert.Contains(again.TotalFreeSpinCount, new[] { 10, 15, 25 });
		Assert.Equal(0, FreeSpinSystemController.instance.TotalWinCoins);
		play.Do("wait 5");
		Assert.True(SlotController.instance.CurrentOnAutoSpin);
		// Five seconds in, the first retried free spin is under way and counted as 1.
		Assert.Equal(1, again.CurrentFreeSpinCount);
	}

	[Fact]
	public void ThePickedSymbolOfTheMultiplyWildRoundTurnsWildAndItsWinIsCollected()
	{
		Play play = SpinTests.Stage(stageNumber: 3, seed: 63);
		play.Do("click SpinButton");
		// Taps symbol 12 once a second until the round has a spin configuration; the later checks
		// show symbol 12 is the one picked.
		for (int i = 0; i < 60 && MultiplyWildBonusGameSpinSystemController.instance.SlotSpinGenerateConfiguration == null; i++)
			play.Do("tap Symbol12", "wait 1");
		// Reel 5, third in the stop order, is slowed: its bonus spin time of 2 s is added to the cycles it has left.
		SpinTests.UntilSlowed(play, 5, () => play.Do("wait 1", "click SpinButton"));
		play.Do("wait 4.5");
		// ReelEntities is zero-based, so index 4 is reel 5.
		Assert.True(SlotController.instance.ReelEntities[4].IsStopped());
		RandomGameTests.Until(play, "[shown] BonusGameResultPopup");

		SlotSpinEntity spin = SlotController.instance.SlotSpinEntity;
		Assert.Equal(EnumStripType.MULTIPLY_WILD, spin.ReelStripRateModel.StripType);
		Assert.Equal(12, spin.MultiplyWildEntity.SelectMultiplyWildSymbol);
		Assert.True(spin.MultiplyWildEntity.MultiplyWildValue > 1);
		// No symbol 12 is left in any calculated reel strip, since every picked symbol has turned
		// wild.
		Assert.DoesNotContain(12, spin.ReelSpinEntities.SelectMany(reel => reel.CalculateReelStrip));
		long total = Result().TotalCoins;
		Assert.True(total > 0);
		Assert.Contains("totalWinText: $ " + total.ToString("N0"), play.Screen);

		play.Do("click okButton");
		UntilReady(play);
		Assert.Equal(100000 - 300 + total, UserController.instance.GetCoins());
	}

	[Fact]
	public void TheBonusScoreAddsOnReelsOneToFourAndMultipliesOnReelFive()
	{
		SpinTests.Stage();
		var result = new BonusGameResult(10);
		long sum = 0;
		int multiple = 1;
		// Reels 1 to 4 each add their score times 2 and reel 5's score is the multiple: scores 5,
		// 10, 5, 20 and 3 give a sum of 80 and a total of 80 × 10 × 3 = 2,400.
		for (int reel = 1; reel <= 5; reel++)
		{
			BonusGameScoreModel score = BonusGameScoreController.instance.GetScoreByReelIndex(reel, EnumStripType.NORMAL_ROW);
			Assert.Equal(reel < 5 ? BonusGameScoreModel.SCORE_TYPE.ADD : BonusGameScoreModel.SCORE_TYPE.MULTIPLY, score.ScoreType);
			result.AddBonusGameResultPerReel(2, score);
			if (reel < 5)
				sum += score.Score * 2;
			else
				multiple = score.Score;
		}

		Assert.Equal(sum, result.SumCoins);
		Assert.Equal(sum * 10 * multiple, result.TotalCoins);
	}

	[Fact]
	public void TheFreeSpinCountFollowsThePicksAndAChanceStripsOwnScores()
	{
		SpinTests.Stage(stageNumber: 2);
		var normal = new HashSet<int>();
		var orange = new HashSet<int>();
		// 200 draws per strip make it near certain that every possible count turns up, so each set
		// holds the strip's full range.
		for (int i = 0; i < 200; i++)
		{
			normal.Add(FreeSpinSystemController.instance.GetFreeSpinInformation(EnumStripType.NORMAL_ROW).Score);
			orange.Add(FreeSpinSystemController.instance.GetFreeSpinInformation(EnumStripType.CHANCE_ORANGE).Score);
		}

		Assert.Equal(new[] { 5, 10, 15 }, normal.OrderBy(count => count));
		Assert.Equal(new[] { 10, 15, 25 }, orange.OrderBy(count => count));
	}
}
