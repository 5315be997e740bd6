using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The game's models over the Parse store: seeded master data read back in query order, and what the game
// saves found again after the store and the game start anew.
public class ParseStoreTests
{
	public ParseStoreTests()
	{
		Engine.persistentDataPath = Path.Combine(Path.GetTempPath(), "parse-store-" + Guid.NewGuid().ToString("N"));
		ParseServer.seedDirectory = Path.Combine(AppContext.BaseDirectory, "TestData", "parse");
	}

	[Fact]
	public void PayoutModelsReadTheSeededRowsOfAStageInQueryOrder()
	{
		IEnumerable<ParseObject> rows = ParseObject.GetQuery(PayoutModel.PARSE_TABLE_NAME)
			.WhereEqualTo("stage_number", 1).OrderBy("symbol_id").FindAsync().Result;
		List<PayoutModel> payouts = rows.Select(row => new PayoutModel(row)).ToList();

		Assert.Equal(new[] { 1, 2, 3 }, payouts.Select(payout => payout.SymbolID));
		Assert.Equal(new List<int> { 0, 0, 20, 40, 80 }, payouts[1].MatchPayouts);
	}

	[Fact]
	public void ThePlayersSessionAndClaimsSurviveARestart()
	{
		var user = new ParseUser { Username = "player", Password = "secret" };
		Assert.False(user.SignUpAsync().IsFaulted);
		var registered = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
		new TimeBonusModel { bonusType = "TimeBonus", potUser = ParseUser.CurrentUser, point = 100, isViewAd = true, registDT = registered }.SaveAsync().Wait();

		ParseServer.Restart();

		Assert.Equal("player", ParseUser.CurrentUser.Username);
		TimeBonusModel claim = new ParseQuery<TimeBonusModel>().WhereEqualTo("potUser", ParseUser.CurrentUser)
			.WhereGreaterThan("point", 0).FirstAsync().Result;
		Assert.Equal(100, claim.point);
		Assert.True(claim.isViewAd);
		Assert.Equal(registered, claim.registDT);
	}
}
