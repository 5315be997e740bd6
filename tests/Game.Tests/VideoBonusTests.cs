using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The video bonuses: the free bonus of the top bar, doubled every tenth view, and its idle offer that plays the
// video by itself; the ad result popup and the ad-view log; a character unlocked by a video.
public class VideoBonusTests
{
	static TimeBonusModel Bonus(string bonusType)
	{
		return new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", bonusType).FindAsync().Result.Single();
	}

	/// <summary>The bonus is drawn from TblCodeVideoFreeBonus; the result popup draws it digit by digit.</summary>
	[Fact]
	public void TheVideoFreeBonusPaysADrawnBonusShownInTheResultAndLogsTheView()
	{
		Play play = SpinTests.Stage();
		play.Do("click closeButton", "click WatchFreeBonusButton", "click btnWatchingVideo");
		RandomGameTests.Until(play, "[shown] PopupAdViewResult");

		TimeBonusModel bonus = Bonus(BonusType.WatchFreeBonus);
		Assert.Contains(bonus.point, new long[] { 500, 1000, 2000, 5000 });
		Assert.Equal((true, "Facebook"), (bonus.isViewAd, bonus.viewAdType));
		Transform digits = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject().objLayerPoint.transform;
		Assert.Equal(bonus.point.ToString("N0").Length, Enumerable.Range(0, digits.childCount).Count(i => digits.GetChild(i).gameObject.activeSelf));
		Assert.Equal(BonusType.WatchFreeBonus, ParseObject.GetQuery("TblLogAllAdView").FindAsync().Result.Single().Get<string>("bonusType"));

		play.Do("click btnGetCoins", "wait 3");
		Assert.Equal(100000 + bonus.point, UserController.instance.GetCoins());
		Assert.Contains("BalanceText: $ " + (100000 + bonus.point).ToString("N0"), play.Screen);
		Assert.Equal(1L, UserController.instance.UserModel.watchFreeBonusCount);
	}

	/// <summary>With no bonus rows to draw from, the video pays nothing, and the progress indicator goes.</summary>
	[Fact]
	public void WithNoBonusToDrawTheVideoPaysNothingAndTheProgressEnds()
	{
		Play play = SpinTests.Stage();
		foreach (ParseObject row in ParseObject.GetQuery("TblCodeVideoFreeBonus").FindAsync().Result)
			row.DeleteAsync().Wait();

		play.Do("click closeButton", "click WatchFreeBonusButton", "click btnWatchingVideo", "wait 20");

		Assert.False(ProgressUtils.instance.progress.activeSelf);
		Assert.Empty(new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", BonusType.WatchFreeBonus).FindAsync().Result);
	}

	/// <summary>A video pays only the popup that played it: the welcome popup waiting in the lobby's queue is not
	/// paid by the free-bonus video, and pays its own video's double.</summary>
	[Fact]
	public void AFinishedVideoPaysOnlyThePopupThatPlayedIt()
	{
		var play = new Play(EnumPlatformType.Facebook);
		RandomGameTests.Until(play, "[shown] PopupWelcome");
		play.Do("click WatchFreeBonusButton", "click btnWatchingVideo");
		RandomGameTests.Until(play, "[shown] PopupAdViewResult");
		play.Do("click btnGetCoins", "wait 3");

		long free = Bonus(BonusType.WatchFreeBonus).point;
		Assert.Equal(free, UserController.instance.GetCoins());
		Assert.Empty(new ParseQuery<TimeBonusModel>().WhereEqualTo("bonusType", BonusType.WelcomeBonus).FindAsync().Result);

		play.Do("click WelcomeVideoButton");
		RandomGameTests.Until(play, "[shown] PopupFreePackage");
		Assert.Equal(200000L, Bonus(BonusType.WelcomeBonus).point);
		Assert.Equal(200000L + free, UserController.instance.GetCoins());
	}

	/// <summary>After ten views the next is paid WatchFreeBonusMegaX (2) times, and the count starts over.</summary>
	[Fact]
	public void TheViewAfterTenIsMultipliedAndTheCountStartsOver()
	{
		Play play = SpinTests.Stage(user => user.watchFreeBonusCount = 10);
		play.Do("click closeButton", "click WatchFreeBonusButton", "click btnWatchingVideo");
		RandomGameTests.Until(play, "[shown] PopupAdViewResult");

		TimeBonusModel bonus = Bonus(BonusType.WatchFreeBonus);
		Assert.Equal(2, bonus.multiple);
		Assert.Contains($"txtBonusDescription: {bonus.point / 2:N0} X 2 = {bonus.point:N0}", play.Screen);
		Assert.Equal(1L, UserController.instance.UserModel.watchFreeBonusCount);
	}

	/// <summary>Three idle 20-second checks offer the video; an open shop holds the count, and a press of the top
	/// bar starts it over.</summary>
	[Fact]
	public void AfterAMinuteIdleTheFreeBonusVideoPlaysByItself()
	{
		Play play = SpinTests.Stage(platform: EnumPlatformType.Android);
		play.Do("click closeButton", "click ShopButton");
		Assert.DoesNotContain("PopupWatchFreeBonus", play.Do("wait 70"));

		play.Do("click ShopCloseButton");
		Assert.DoesNotContain("PopupWatchFreeBonus", play.Do("wait 40"));
		string offered = play.Do("wait 30");
		Assert.Contains("[shown] PopupWatchFreeBonus", offered);
		Assert.Contains("[shown] PopupAdViewResult", offered);
		Assert.Equal("UnityAds", Bonus(BonusType.WatchFreeBonus).viewAdType);
	}

	/// <summary>Seed 4 wins a boss round of 1,220 in stage 2; with the ultra win set at 3 × the total bet (900)
	/// it is an ultra win, which offers the stage's character, Nara, to a player who doesn't own it.</summary>
	[Fact]
	public void AnUltraWinInStageTwoOffersTheCharacterForAVideoAndChangesToIt()
	{
		Play play = BossTests.Boss(4, stageNumber: 2);
		SlotController.instance.commonConfiguration.multipleUltraWinEffect = 3;
		BossTests.PlayRounds(play);
		RandomGameTests.Until(play, "[shown] CharacterTakePopup");

		play.Do("click CharacterVideoButton", "wait 20");
		Assert.Contains("button ChangeNowButton", play.Do("show"));
		play.Do("click ChangeNowButton", "wait 1");

		Assert.Equal((int)EnumCharacterType.Nara, ParseUser.CurrentUser.Get<int>("characterID"));
		Assert.Equal(new[] { 1, (int)EnumCharacterType.Nara }, new ParseQuery<UserCharacterModel>().FindAsync().Result.Select(row => row.characterID).OrderBy(id => id));
		Assert.True(UserController.instance.IsExistCharacter(EnumCharacterType.Nara));
		Assert.True(Bonus(BonusType.CharactorTake).isViewAd);
		RandomGameTests.Until(play, "[shown] OnceAgainPopup", 10);
		Assert.Contains("[shown] OnceAgainPopup", play.Screen);
	}
}
