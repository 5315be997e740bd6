using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The random box and its random game: the video that opens it, the game drawn by its select rate, the coins or
// the forced strip it gives; the level-up random game on the same path.
public class RandomGameTests
{
	/// <summary>Stage 1 with the random box on, after a first spin that wins 250 and shows a random box on
	/// reel 5; the random game popup is open.</summary>
	static Play RandomBox()
	{
		Play play = SpinTests.Stage();
		BuildSettings.instance.EnableRandomBoxForAndroid = true;
		RNGController.rng = new NPack.MersenneTwister(4);
		play.Do("click SpinButton");
		Until(play, "[shown] RandomGamePopup");
		return play;
	}

	internal static void Until(Play play, string shown, int seconds = 40)
	{
		for (int i = 0; i < seconds * 2 && !play.Screen.Contains(shown); i++)
			play.Do("wait 0.5");
	}

	static List<ParseObject> Rows(string table)
	{
		ParseServer.Restart();
		return ParseObject.GetQuery(table).FindAsync().Result.ToList();
	}

	[Fact]
	public void AfterARandomBoxTheVideoDrawsTheRandomGameAndItsCoinsArePaid()
	{
		Play play = RandomBox();
		play.Do("click RandomGameVideoButton");
		Until(play, "[shown] PopupAdViewResult");

		Assert.Contains("[shown] RandomGamePopup", play.Screen);
		Assert.Contains("[shown] FBWatchingVideoPopup", play.Screen);
		Assert.Contains("txtBonusDescription: Total Bet 300 X 5 = 1,500", play.Screen);
		Transform digits = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject().objLayerPoint.transform;
		Assert.Equal(5, Enumerable.Range(0, digits.childCount).Count(i => digits.GetChild(i).gameObject.activeSelf));
		play.Do("click btnGetCoins", "wait 1");
		Assert.Contains("BalanceText: $ 101,450", play.Screen);
		Assert.Equal(SlotState.READY, SlotController.instance.CurrentSlotState);
		Assert.Equal(99950 + 1500, UserController.instance.GetCoins());
		var bonuses = Rows("TblTimeBonus").ToDictionary(row => row.Get<string>("bonusType"));
		Assert.True(bonuses[BonusType.RandomGame].Get<bool>("isViewAd"));
		Assert.Equal("Facebook", bonuses[BonusType.RandomGame].Get<string>("viewAdType"));
		Assert.Equal(1500, bonuses[BonusType.RandomGameGetCoins].Get<long>("point"));
		Assert.Equal(BonusType.RandomGame, Rows("TblLogAllAdView").Single().Get<string>("bonusType"));
	}

	[Fact]
	public void ClosingTheRandomBoxWithoutTheVideoGivesNothing()
	{
		Play play = RandomBox();
		play.Do("click RandomGameCloseButton", "wait 5");

		Assert.Equal(SlotState.READY, SlotController.instance.CurrentSlotState);
		Assert.Equal(1, UserController.instance.UserModel.totalSpinCount);
		Assert.Equal(99950, UserController.instance.GetCoins());
		Assert.Empty(Rows("TblTimeBonus"));
	}

	/// <summary>TblGiftFreeCoins: coins 40, chance 25, normal high 20, boss time 15 in a hundred.</summary>
	[Fact]
	public void TheRandomGameIsDrawnByItsSelectRate()
	{
		SpinTests.Stage();
		var drawn = Enumerable.Range(0, 10000).Select(_ => RandomGameController.instance.ChooseRandomGameType()).ToList();

		var rates = new Dictionary<EnumRandomGameType, int> { { EnumRandomGameType.COINS, 40 }, { EnumRandomGameType.CHANCE, 25 }, { EnumRandomGameType.NORMAL_HIGH, 20 }, { EnumRandomGameType.BOSS_TIME, 15 } };
		foreach (var rate in rates)
			Assert.InRange(drawn.Count(type => type == rate.Key) / 100.0, rate.Value - 2, rate.Value + 2);
	}

	[Fact]
	public void ChanceBossTimeAndNormalHighForceTheirStripOnTheNextSpin()
	{
		Play play = SpinTests.Stage();
		var games = new[] { (EnumRandomGameType.CHANCE, EnumStripType.CHANCE_ORANGE), (EnumRandomGameType.BOSS_TIME, EnumStripType.BOSS), (EnumRandomGameType.NORMAL_HIGH, EnumStripType.NORMAL_HIGH) };
		ReelStripRateModel model = null;
		foreach (var (game, strip) in games)
		{
			RandomGameController.instance.StartCoroutine(RandomGameController.instance.StartRandomGame(game));
			play.Do("wait 0.1");
			model = ReelStripGenerator.instance.GenerateSlotSpinEntity(RandomGameController.instance.GenerateConfiguration).ReelStripRateModel;
			Assert.Equal(strip, model.StripType);
		}
		Assert.Equal(3, model.RandomKeepCount);
	}

	/// <summary>Level 3 holds the chance game in TblLevelUpBonusGame; a row with neither fixed levels nor an
	/// interval holds no level.</summary>
	[Fact]
	public void TheLevelUpRandomGameSpinsTheNextSpinOnItsForcedStrip()
	{
		Play play = SpinTests.Stage(user => { user.level = 2; user.exp = 6800; });
		LevelUpBonusGameDataController.instance.Data[EnumRandomGameType.NORMAL_HIGH] = new LevelUpBonusGameModel(new ParseObject(LevelUpBonusGameModel.PARSE_TABLE_NAME) { ["random_game_type"] = 3 });
		play.Do("click SpinButton", "wait 20");

		Assert.Equal(2, UserController.instance.UserModel.totalSpinCount);
		Assert.Equal(EnumStripType.CHANCE_ORANGE, SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType);
	}
}
