/*
 * Reads seeded payout rows for stage 1 back from the Parse store, ordered by symbol id. It then
 * checks the symbol ids and the match payouts that PayoutModel parses from each row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The game's models over the Parse store: seeded master data read back in query order.
public class ParseStoreTests
{
	public ParseStoreTests()
	{
		// A new GUID per test keeps each data folder apart.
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
}
