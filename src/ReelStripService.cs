/*
 * Loads one stage's slot configuration from Parse tables into dictionaries through Unity
 * coroutines, and saves Parse objects the same way. Each loader filters its table on stage_number
 * and polls the FindAsync task once per frame until it completes. It then wraps each returned row
 * in its model class and groups or keys those models. The finished dictionary is yielded as the
 * coroutine's last value, so a caller must read Current after the enumerator ends. A faulted or
 * cancelled query yields an empty dictionary instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;
using System.Threading.Tasks;

public class ReelStripService : ZFSingletonMonoBehaviour<ReelStripService> {

	public ReelStripService() { }

    /// <summary>
    /// There is no setup work, so the coroutine ends on its first step.
    /// </summary>
    public override IEnumerator Initialize() {
		yield break;
	}

    public IEnumerator GetAllReelStripRate(int stageNumber) {

        // Every row is kept, grouped into one list per strip type in the order the query returns
        // them.
        Dictionary<EnumStripType, List<ReelStripRateModel>> dict =
            new Dictionary<EnumStripType, List<ReelStripRateModel>>();

        // Populate an initial query constraint.
        var query = ParseObject.GetQuery(ReelStripRateModel.PARSE_TABLE_NAME)
                    .WhereEqualTo("stage_number", stageNumber);
        // Run the query

        Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
        // Each yield of null resumes the coroutine on a later step. The loop also exits when the
        // task fails, because IsCompleted is true for faulted and cancelled tasks too.
        while (!queryTask.IsCompleted)
            yield return null;

        // Result is only read for a task that succeeded, since reading it on a faulted task would
        // throw.
        if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
            IEnumerable<ParseObject> reelStripRates = queryTask.Result;
            foreach (ParseObject o in reelStripRates) {
                ReelStripRateModel model = new ReelStripRateModel(o);
                // The first model of a strip type creates its list and later ones append. For
                // example, rows of types A, A, B give A with two models and B with one.
                if (!dict.ContainsKey(model.StripType)) {
                    List<ReelStripRateModel> stripRateList = new List<ReelStripRateModel>();
                    stripRateList.Add(model);
                    dict.Add(model.StripType, stripRateList);
                } else {
                    dict[model.StripType].Add(model);
                }
            }
        }
        // This dictionary is the enumerator's final Current and stays empty when the query fails
        // or returns no rows.
        yield return dict;
    }

    public IEnumerator GetAllReelStripData(int stageNumber) {

        // Two-level grouping: the outer key is the strip type, the inner key is the reel index,
        // and each index holds every matching row.
        Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>> dict =
            new Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>>();

        // Populate an initial query constraint.
        var query = ParseObject.GetQuery(ReelStripDataModel.PARSE_TABLE_NAME)
                    .WhereEqualTo("stage_number", stageNumber);
        // Run the query
        Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
        while (!queryTask.IsCompleted)
            yield return null;

        if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
            IEnumerable<ParseObject> reelStrips = queryTask.Result;
            foreach (ParseObject o in reelStrips) {
                ReelStripDataModel model = new ReelStripDataModel(o);

                // The inner dictionary is created on a strip type's first row, so the index lookup
                // below always finds it.
                if (!dict.ContainsKey(model.StripType)) {
                    dict.Add(model.StripType, new Dictionary<int, List<ReelStripDataModel>>());
                }

                if (!dict[model.StripType].ContainsKey(model.ReelIndex)) {
                    dict[model.StripType].Add(model.ReelIndex, new List<ReelStripDataModel> { model });
                }
                else {
                    dict[model.StripType][model.ReelIndex].Add(model);
                }
                // Only models that were read are logged, and only while debug logging is on.
                if (LogManager.EnableDebugLog) {
                    LogManager.D(instance, model.ToString());
                }
            }
        }

        yield return dict;
    }

    public IEnumerator GetAllBossWildRate(int stageNumber) {

        Dictionary<int, BossWildRateModel> dict = new Dictionary<int, BossWildRateModel>();

        // Populate an initial query constraint.
        var query = ParseObject.GetQuery(BossWildRateModel.PARSE_TABLE_NAME)
                        .WhereEqualTo("stage_number", stageNumber);

        // Run the query
        Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
        while (!queryTask.IsCompleted)
            yield return null;

        if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
            IEnumerable<ParseObject> bossWildRates = queryTask.Result;
            foreach (ParseObject o in bossWildRates) {
                BossWildRateModel model = new BossWildRateModel(o);
                // One model per reel index. A later row with the same index is dropped without
                // logging, so the first row returned wins.
                if (!dict.ContainsKey(model.ReelIndex)) {
                    dict.Add(model.ReelIndex, model);
                    if (LogManager.EnableDebugLog) {
                        LogManager.D(instance, model.ToString());
                    }
                }
            }
        }
        yield return dict;
    }

    public IEnumerator GetBettingRates(int stageNumber, int minUserLevel, int maxUserLevel) {

        Dictionary<int, BettingRatesConditionModel> dict = new Dictionary<int, BettingRatesConditionModel>();

        // Populate an initial query constraint.
        var query = ParseObject.GetQuery(BettingRatesConditionModel.PARSE_TABLE_NAME)
                        .WhereEqualTo("stage_number", stageNumber)
                        .WhereGreaterThanOrEqualTo("user_level", minUserLevel)
                        .WhereLessThanOrEqualTo("user_level", maxUserLevel);

        // Run the query
        Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
        while (!queryTask.IsCompleted)
            yield return null;

        if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
            IEnumerable<ParseObject> bettingRatesCondition = queryTask.Result;
            foreach (ParseObject o in bettingRatesCondition) {
                BettingRatesConditionModel model = new BettingRatesConditionModel(o);
                // Keyed by user level, and the first row for a level wins over any duplicate.
                if (!dict.ContainsKey(model.UserLevel)) {
                    dict.Add(model.UserLevel, model);
                    if (LogManager.EnableDebugLog) {
                        LogManager.D(instance, model.ToString());
                    }
                }
            }
        }
        yield return dict;
    }

    public IEnumerator GetAllPayoutData(int stageNumber) {

        Dictionary<int, PayoutModel> dict = new Dictionary<int, PayoutModel>();

        // Populate an initial query constraint.
        var query = ParseObject.GetQuery(PayoutModel.PARSE_TABLE_NAME)
                        .WhereEqualTo("stage_number", stageNumber);

        // Run the query
        Task<IEnumerable<ParseObject>> queryTask = query.FindAsync();
        while (!queryTask.IsCompleted)
            yield return null;

        if (!queryTask.IsFaulted && !queryTask.IsCanceled) {
            IEnumerable<ParseObject> payouts = queryTask.Result;
            foreach (ParseObject o in payouts) {
                PayoutModel model = new PayoutModel(o);
                // Keyed by symbol ID, and the first row for a symbol wins over any duplicate.
                if (!dict.ContainsKey(model.SymbolID)) {
                    dict.Add(model.SymbolID, model);
                    if (LogManager.EnableDebugLog) {
                        LogManager.D(instance, model.ToString());
                    }
                }
            }
        }
        yield return dict;
    }

    /// <summary>
    /// Yields nothing on success. A fault is only logged, and a cancelled save logs nothing, so
    /// callers cannot see the outcome from the enumerator.
    /// </summary>
    public IEnumerator Save(ParseObject parseObject) {

        // This yield comes before SaveAsync, so the save starts only when the enumerator is
        // advanced a second time.
        yield return null;
        Task saveTask = parseObject.SaveAsync();
        while (!saveTask.IsCompleted)
            yield return null;

        if (saveTask.IsFaulted) {
            // Every inner exception of the faulted task is logged by its message.
            foreach (var e in saveTask.Exception.InnerExceptions) {
                ParseException error = (ParseException)e;
                LogManager.E(this, error.Message);
            }
        }
    }
}
