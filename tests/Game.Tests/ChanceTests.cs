using System;
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The chance mode: two bonus symbols off the configured reel 4 re-spin it, first by the player's own character,
// then by a friend's; and the stage's friend panel of today's chance friends.
public class ChanceTests
{
	/// <summary>A player with the named friends (characterID 2), saved as other users and TblFriend rows.</summary>
	static Play Stage(params string[] friends)
	{
		return SpinTests.Stage(user => {
			foreach (string name in friends)
				new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = Friend(name) }.SaveAsync().Wait();
		});
	}

	static ParseUser Friend(string name, int characterID = 2)
	{
		var friend = new ParseUser { Username = name.ToLower() };
		friend["nickName"] = name;
		friend["level"] = 7;
		friend["characterID"] = characterID;
		friend.SaveAsync().Wait();
		return friend;
	}

	/// <summary>Starts a spin of a forced CHANCE_GREEN strip on seed 4.</summary>
	static void SpinChanceGreen()
	{
		RNGController.rng = new NPack.MersenneTwister(4);
		var configuration = new SlotSpinGenerateConfiguration();
		configuration.SetChangeReelStrip(EnumStripType.CHANCE_GREEN);
		SlotController.instance.Spin(configuration);
	}

	/// <summary>Spins a forced CHANCE_GREEN strip on seed 4, which lands one bonus symbol on reels 2 and 3 and
	/// none on reel 4, again none on each re-spin; returns the symbols of each stop of reel 4.</summary>
	static List<int[]> ChanceSpin(Play play)
	{
		var stops = new List<int[]>();
		Action<int, List<GameObject>> stopped = (reel, symbols) => {
			if (reel == 4)
				stops.Add(symbols.Select(symbol => symbol.GetComponent<SymbolEntity>().symbolIndex).ToArray());
		};
		ReelController.OnSpinningDone += stopped;
		try
		{
			SpinChanceGreen();
			for (int i = 0; i < 120 && SlotController.instance.CurrentSlotState != SlotState.READY; i++)
				play.Do("wait 0.5");
		}
		finally
		{
			ReelController.OnSpinningDone -= stopped;
		}
		Assert.Equal(SlotState.READY, SlotController.instance.CurrentSlotState);
		return stops;
	}

	static List<ChanceModel> Chances()
	{
		return new ParseQuery<ChanceModel>().WhereEqualTo("potUser", ParseUser.CurrentUser).FindAsync().Result.ToList();
	}

	[Fact]
	public void TwoBonusSymbolsOffTheConfiguredReelReSpinIt()
	{
		Play play = Stage();

		List<int[]> stops = ChanceSpin(play);

		Assert.Equal(new[] { 2, 3 }, Enumerable.Range(1, 5).Where(reel => SlotController.instance.ReelEntities[reel - 1].GetActiveSymbols().Any(symbol => symbol.GetComponent<SymbolEntity>().isBonus)));
		Assert.Equal(2, stops.Count);
		Assert.Equal(SlotController.instance.SlotSpinEntity.ReelSpinEntities[3].CalculateReelStrip, stops[1]);
		Assert.Empty(Chances());
		Assert.Contains("WinCoinsText: $ 80", play.Screen);
	}

	/// <summary>The two bonus symbols by reel 3 slow reel 4 of the chance strip: its bonus spin time of 2 s is added
	/// to the cycles it has left, so it stops well before twice that time.</summary>
	[Fact]
	public void AChanceSlowdownAddsItsSpinTimeToTheCyclesTheReelHasLeft()
	{
		Play play = Stage();
		SpinTests.UntilSlowed(play, 4, SpinChanceGreen);
		play.Do("wait 4");
		Assert.True(SlotController.instance.ReelEntities[3].IsStopped());
	}

	/// <summary>The friend's character ID reads as 0, which plays the first character.</summary>
	[Fact]
	public void AFriendReSpinsTheConfiguredReelAgainAndUsesUpItsChance()
	{
		Play play = SpinTests.Stage(user => new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = Friend("Mina", 0) }.SaveAsync().Wait());

		List<int[]> stops = ChanceSpin(play);

		Assert.Equal(3, stops.Count);
		Assert.Equal("mina", ((ParseUser)Chances().Single().potFriendUser).Username);
		Assert.Equal(0, FriendController.instance.GetCountOfFriend());
		Assert.False(ChanceSystemView.instance.gameObject.activeSelf);
	}

	[Fact]
	public void ThePanelShowsThePlayersFriendsAndAUsedFriendLeavesIt()
	{
		Play play = Stage("Mina", "Jun");
		new FriendModel { potUser = Friend("Other"), potFriendUser = ParseUser.CurrentUser }.SaveAsync().Wait();
		Assert.Contains("FriendNameText1: Mina", play.Screen);
		Assert.Contains("FriendLevelText1: LV 7", play.Screen);
		Assert.Contains("FriendNameText2: Jun", play.Screen);

		FriendController.instance.UseChanceFriend();

		Assert.Contains("FriendNameText1: Jun", play.Do("wait 1"));
		ChanceModel chance = Chances().Single();
		Assert.Equal("mina", ((ParseUser)chance.potFriendUser).Username);
		Assert.Equal(DateTime.Today, chance.registDT.ToLocalTime().Date);
		Assert.Equal(1, FriendController.instance.GetCountOfFriend());
	}

	[Fact]
	public void AFriendUsedTodayIsNotOfferedAndOneUsedYesterdayIs()
	{
		Play play = SpinTests.Stage(user => {
			foreach (var (name, used) in new[] { ("Mina", DateTime.Now), ("Jun", DateTime.Today.AddHours(-1)) })
			{
				ParseUser friend = Friend(name);
				new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = friend }.SaveAsync().Wait();
				new ChanceModel { potUser = ParseUser.CurrentUser, potFriendUser = friend, registDT = used }.SaveAsync().Wait();
			}
		});

		Assert.Contains("FriendNameText1: Jun", play.Screen);
		Assert.DoesNotContain("Mina", play.Screen);
	}
}
