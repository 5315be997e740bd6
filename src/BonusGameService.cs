using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;
using System.Threading.Tasks;

public class BonusGameService : ZFSingletonMonoBehaviour<BonusGameService> {

	public override IEnumerator Initialize() {
		yield break;
	}

	/// <summary>
	/// Yields the stage's rate records grouped by reel index, each list in result order.
	/// </summary>
	public IEnumerator GetAllBonusGameRate(int stageNumber) {
		return GetAllByReelIndex(BonusGameRateModel.PARSE_TABLE_NAME, stageNumber, o => new BonusGameRateModel(o), m => m.ReelIndex);
	}

	/// <summary>
	/// Yields the stage's score records grouped by reel index, each list in result order.
	/// </summary>
	public IEnumerator GetAllBonusGameScore(int stageNumber) {
		return GetAllByReelIndex(BonusGameScoreModel.PARSE_TABLE_NAME, stageNumber, o => new BonusGameScoreModel(o), m => m.ReelIndex);
	}

	private IEnumerator GetAllByReelIndex<T>(string tableName, int stageNumber, Func<ParseObject, T> createModel, Func<T, int> reelIndexOf) {

		Dictionary<int, List<T>> dict = new Dictionary<int, List<T>>();

		var query = ParseObject.GetQuery(tableName)
					.WhereEqualTo("stage_number", stageNumber);

		Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
		while (!queryTask.IsCompleted)
			yield return null;

		// A failed query yields an empty table, as ReelStripService's do.
		if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
			foreach (ParseObject o in queryTask.Result) {
				T model = createModel(o);
				int reelIndex = reelIndexOf(model);
				if (!dict.ContainsKey(reelIndex)) {
					dict.Add(reelIndex, new List<T>());
				}
				dict[reelIndex].Add(model);
			}
		}
		yield return dict;
	}
}
