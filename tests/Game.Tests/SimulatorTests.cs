using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Simulator scene (J45): the typed number of spins through the stage's strips, rates and calculator, and
// their statistics in its texts.
public class SimulatorTests : IDisposable
{
	readonly Play play = new Play(scene: "Simulator");
	readonly SimulatorResultViewer viewer = UnityEngine.Object.FindObjectsOfType<SimulatorResultViewer>().Single();
	readonly List<SlotSpinResultEntity> results = new List<SlotSpinResultEntity>();

	/// <summary>Every calculation a run raises is also kept in results.</summary>
	public SimulatorTests()
	{
		SlotSpinCalculator.CompletedCalculate += results.Add;
	}

	/// <summary>The viewer's handler outlives its scene, as the static event holds it.</summary>
	public void Dispose()
	{
		SlotSpinCalculator.CompletedCalculate -= results.Add;
		SlotSpinCalculator.CompletedCalculate -= (Action<SlotSpinResultEntity>)Delegate.CreateDelegate(typeof(Action<SlotSpinResultEntity>), viewer, "GetSpinResult");
	}

	/// <summary>Types the fields given, then the count, lines and symbol ids, and runs on a fixed seed until
	/// the count is spun; returns what `show` lists then.</summary>
	string Simulate(int count, int lines, params string[] typed)
	{
		RNGController.rng = new NPack.MersenneTwister(1);
		play.Do(typed);
		play.Do("type SimulationCount " + count, "type LimitLineNumber " + lines, "type WildSymbolID 40", "type BonusSymbolID 10", "click RunButton");
		RandomGameTests.Until(play, "TotalSpinCountText: " + count.ToString("N0"));
		return play.Do("show");
	}

	static long Number(string show, string text)
	{
		Match match = Regex.Match(show, "text " + text + @": ([\d,]+)");
		return match.Success ? long.Parse(match.Groups[1].Value, NumberStyles.AllowThousands) : 0;
	}

	static string Percent(long part, long whole)
	{
		return string.Format("{0:0.00}%", (float)part / whole * 100);
	}

	/// <summary>200 spins at 20 lines of 10 coins: 40,000 bet; the payout is the total win, bonus rounds
	/// included, over that.</summary>
	[Fact]
	public void ARunSpinsTheCountAndShowsItsPayout()
	{
		string show = Simulate(200, 20);

		Assert.Equal(200, results.Count);
		Assert.Equal(40000, Number(show, "TotalBetCoinsText"));
		long wins = results.Count(result => result.TotalWinCoins > 0);
		Assert.Equal(wins, Number(show, "WinCountText"));
		Assert.Contains("WinProbabilityText: " + Percent(wins, 200), show);
		long totalWin = Number(show, "TotalWinCoinsText");
		Assert.True(totalWin > 0);
		Assert.Contains("PayoutText: " + Percent(totalWin, 40000), show);
	}

	/// <summary>No count typed: the code's red message, and nothing spins.</summary>
	[Fact]
	public void ARunWithoutACountSaysSoInRed()
	{
		string shown = play.Do("click RunButton", "wait 2");

		Assert.Contains("ResultText: Input Simulation Count!!!!", shown);
		Assert.Equal(Color.red, UnityEngine.Object.FindObjectsOfType<Text>().Single(text => text.name == "ResultText").color);
		Assert.DoesNotContain("TotalSpinCountText", shown);
	}

	/// <summary>Each winning line is counted once under its symbol and length; the stage's bonus round, a
	/// bonus game in stage 1, is counted and its coins join the total win; each strip type counts its spins
	/// and line wins.</summary>
	[Fact]
	public void TheCountsFollowTheLinesTheBonusRoundsAndTheStrips()
	{
		string show = Simulate(300, 30);

		var lines = results.Where(result => result.NormalMatchList != null).SelectMany(result => result.NormalMatchList);
		foreach (Transform row in viewer.containerCountInRow.transform)
		{
			int symbol = int.Parse(row.FindChild("SymbolID").GetComponent<Text>().text);
			for (int inRow = 3; inRow <= 5; inRow++)
			{
				Assert.Equal(lines.Count(line => line.MatchSymbol == symbol && line.MatchCount == inRow),
					int.Parse(row.FindChild(inRow + "InRow").GetComponent<Text>().text));
			}
		}

		long bonusGames = results.Count(result => result.BonusMatch != null);
		Assert.True(bonusGames > 0);
		Assert.Equal(bonusGames, Number(show, "BonusGameCountText"));
		long bonusCoins = Number(show, "BonusGameWinCoinsText");
		Assert.True(bonusCoins > 0);
		Assert.Equal(results.Sum(result => result.TotalWinCoins) + bonusCoins, Number(show, "TotalWinCoinsText"));

		foreach (var strip in results.GroupBy(result => result.ReelStripRateModel.StripType))
		{
			Assert.Equal(strip.Count(), Number(show, strip.Key + "UseCount"));
			Assert.Equal(strip.Sum(result => result.TotalWinCoins), Number(show, strip.Key + "TotalWinCoins"));
		}
	}

	/// <summary>A second run shows its own strip counts alone, also for the strip types it didn't draw.</summary>
	[Fact]
	public void ASecondRunShowsOnlyItsOwnCounts()
	{
		Simulate(300, 30);
		results.Clear();
		play.Do("type SimulationCount 20", "click RunButton", "wait 2");

		Assert.Equal(20, results.Count);
		foreach (SimulatorStripResultView view in UnityEngine.Object.FindObjectsOfType<SimulatorStripResultView>())
			Assert.Equal(results.Count(result => result.ReelStripRateModel.StripType == view.enumStripType).ToString("N0"), view.stripUseCountText.text);
	}

	/// <summary>The rates typed in the rate fields are the ones a run draws its strips with. A draw comes
	/// every 3,000 coins bet, ten spins here; with no share left to the normal strip, the boss strip takes most
	/// draws and keeps three spins each, where the stage's rates give it one draw in fifty.</summary>
	[Fact]
	public void ARunDrawsItsStripsWithTheTypedRates()
	{
		string show = Simulate(200, 30,
			"type NORMAL_ROWBasicRate 0", "type BOSSBasicRate 1000", "type BOSSMaxRate 1000");

		Assert.True(Number(show, "BOSSUseCount") >= 30);
	}
}
