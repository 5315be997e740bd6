/*
 * Reads and writes the current user's bonus records in Parse, and picks weighted random rewards
 * from reward tables. Each public method is an IEnumerator meant for StartCoroutine. Most start a
 * Parse task, poll it once per frame until it completes, then report through a CompleteCallback as
 * OK or FAILED with a payload. The collect methods build a TimeBonusModel, add coins through
 * UserController, and wait for the user save and the record save together. Shared state is the
 * static instance set in Awake, a static UnityRandom used for weighted picks, and a cached video
 * free bonus list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System;
using System.Threading.Tasks;


public class TimeBonusService : MonoBehaviour {

	#region "singleton"
	/// <summary>
	/// Set only by the first Awake that finds it null; components that wake later never replace it.
	/// </summary>
	public static TimeBonusService instance;
	/// <summary>
	/// Static, so every instance draws from the same generator in GetDailyBonusMulti and
	/// GetVideoFreeBonus.
	/// </summary>
	public static UnityRandom unityRandom = new UnityRandom();
	
	public void Awake()
	{
		if (instance == null) 
		{
			instance = this;
			LogManager.D ("TimeBonusService, Awake");
		}
	}
	#endregion

	/// <summary>
	/// Counts the user's WatchFreeBonus records with step equal to 1. A faulted or canceled count
	/// reports FAILED with a null payload.
	/// </summary>
	public IEnumerator GetWatchFreeBonusCount(CompleteCallback callback) 
	{
		// Each method yields once before doing any work, so nothing runs inside the StartCoroutine
		// call itself.
		yield return null;

		Task<int> t = new ParseQuery<TimeBonusModel>()
			.WhereEqualTo ("potUser", ParseUser.CurrentUser)
			.WhereEqualTo ("bonusType", BonusType.WatchFreeBonus)
			.WhereEqualTo ("step", 1).CountAsync ();
		// Polls the task once per frame instead of blocking the main thread on Wait or Result.
		while (!t.IsCompleted) {
			yield return null;	
		}

		if (t.IsFaulted || t.IsCanceled) {
			if (callback != null) {
				callback.Complete (CompleteCallback.FAILED, null);
			}
			yield break;
		}

		int count = t.Result;
		LogManager.D ("GetWatchFreeBonusCount, count : " + count);

		if (callback != null) {
			callback.Complete (CompleteCallback.OK, count);
		}
	}

	/// <summary>
	/// Refreshes UserModel.adViewCount from the number of ad-viewed records and saves the user
	/// info. A failed count returns silently and leaves the stored value as it was; there is no
	/// callback to signal success or failure.
	/// </summary>
	public IEnumerator AsyncCountOfAdView()
	{
        yield return null;
     
		Task<int> t = new ParseQuery<TimeBonusModel>()
			.WhereEqualTo ("isViewAd", true).WhereEqualTo ("potUser", ParseUser.CurrentUser).CountAsync ();

		while (!t.IsCompleted) {
			yield return null;
		}

		if (t.IsFaulted || t.IsCanceled) {
			yield break;
		}

		int count = t.Result;
		UserController.instance.UserModel.adViewCount = count;
		UserController.instance.SaveUserInfo ();
	}

	public IEnumerator GetLastDailyBonus(CompleteCallback callback) 
	{
		yield return null;

		List<TimeBonusModel> list = new List<TimeBonusModel> ();
	
		// isUtcNow is fixed to true, so the query filters and orders on createdAt and "today" is
		// the UTC date.
		bool isUtcNow = true;

		string today = isUtcNow ?  DateTime.UtcNow.ToString ("yyyy-MM-dd") : DateTime.Now.ToString ("yyyy-MM-dd");
		string createdAt = isUtcNow ? "createdAt" : "registDT";

        // For UTC day D, todayDT is D at 23:59 and startDT is D−5 at 00:00. The window therefore
        // spans six calendar days, and the query returns at most five records, newest first.
        DateTime todayDT = System.DateTime.Parse(today + " 23:59");
		DateTime startDT = System.DateTime.Parse(todayDT.AddDays (-5).ToString("yyyy-MM-dd") + " 00:00");
		
		LogManager.D ("todayDT : " + todayDT);
		LogManager.D ("startDT : " + startDT);

		ParseQuery<TimeBonusModel> query = new ParseQuery<TimeBonusModel> ()
			.WhereEqualTo ("bonusType", BonusType.DailyBonus)
			.WhereEqualTo ("potUser", ParseUser.CurrentUser)
			.WhereGreaterThanOrEqualTo(createdAt, startDT)
			.WhereLessThanOrEqualTo(createdAt, todayDT)
			.WhereGreaterThan("point", 0)
			.OrderByDescending(createdAt)
			.Limit (5);
				
		Task<IEnumerable<TimeBonusModel>> t = query.FindAsync ();
		
		while (!t.IsCompleted) {
			yield return null;
		}
		// A failed query reports OK with an empty list, the same result as having no daily claims.
		if (t.IsFaulted || t.IsCanceled) 
		{
			callback.Complete(CompleteCallback.OK, list);
			yield break;
		}
		
		List<string> dayList = new List<string> ();
		
		IEnumerable<TimeBonusModel> timeBonusList = t.Result;
		string day = string.Empty;
		DateTime dt = DateTime.UtcNow;
		// Results arrive newest first, so keeping only the first record per date string keeps the
		// newest claim of each day.
		foreach (TimeBonusModel m in timeBonusList) {
			dt = ParseHelper.GetDateTime(m, createdAt , DateTime.Now);
            // 지정날짜 해석 옵션 차이 
			if (!string.IsNullOrEmpty (createdAt)) {
				dt = createdAt.Equals ("createdAt") ? m.CreatedAt.Value : m.registDT;
			}

			day = dt.ToString ("yyyy-MM-dd");

			LogManager.D (createdAt + " : " + dt);
            LogManager.D(createdAt + " : " + day);

			if (!dayList.Contains(day)) {
				list.Add (m);
				dayList.Add(day);
			}
		}
		LogManager.D ("list.count [1] : " + list.Count);

		// There are no claims in the window, so the result is an empty list.
		if (list.Count < 1) {
			callback.Complete(CompleteCallback.OK, list);
			yield break;
		}
	
		// The list is reversed to oldest first. The loop below walks from the second-newest record
		// toward the oldest. Going backward keeps RemoveAt from shifting records that have not
		// been visited yet.
		if (list.Count > 1) {
			list.Reverse ();
	
			// et holds the later date of each adjacent pair. Both dates pass through
			// FormatUtils.ConvertOnlyDate before they are subtracted.
			DateTime et = isUtcNow ? list [list.Count - 1].CreatedAt.Value : list [list.Count - 1].registDT;
			bool isNotSequence = true;
			for (int i = list.Count - 2; i >= 0; i--) {
				
				if (isNotSequence) {
					DateTime st = isUtcNow ? list [i].CreatedAt.Value : list [i].registDT;
					
					LogManager.D("st : " + st + ", et : " + et);
					
					et = FormatUtils.ConvertOnlyDate (et);
					st = FormatUtils.ConvertOnlyDate (st);
					
					LogManager.D("st : " + st + ", et : " + et);
	
					TimeSpan ts = et - st;
					LogManager.D("TimeSpan : " + ts.Days);
					 
					et = isUtcNow ? list [i].CreatedAt.Value : list [i].registDT; 
						
					// A gap of more than one day ends the streak, and this record and every older
					// one are removed. Example: days D−4, D−2, D−1 give 1 for the pair D−1/D−2,
					// which is kept, and 2 for D−2/D−4, so D−4 is dropped.
					if (ts.Days > 1) {
						isNotSequence = false;
						list.RemoveAt (i);
						continue;
					}
				
				} else {
					list.RemoveAt (i);
					continue;
				}
			}
	
			LogManager.D ("list.count [2-1] : " + list.Count);
	
			// Second pass: going back in time from the newest record, steps must not increase.
			// Example: steps 4,1,2 (oldest first) start with lastStep 2. Then 2≥1, so lastStep
			// becomes 1. Then 1≥4 fails, so the 4 is removed, leaving 1,2.
			long lastStep = list [list.Count - 1].step;
			isNotSequence = true;
	
			LogManager.D ("lastStep : " + lastStep);
	
			for (int i = list.Count - 2; i >= 0; i--) {
				if (isNotSequence) {
					if (lastStep >= list [i].step) {
						lastStep = list [i].step;
					} else {
						isNotSequence = false;
						list.RemoveAt (i);
					}
				} else {
					list.RemoveAt (i);
				}
				LogManager.D ("lastStep : " + lastStep);
			}
			LogManager.D ("list.count [2-2] : " + list.Count);
		}
	
		LogManager.D ("list.count [3] : " + list.Count);

		// ts2 is the newest remaining claim's date minus today: 0 if claimed today, −1 if claimed
		// yesterday, −2 or less if the claim is older.
		DateTime et2 = isUtcNow ? list [list.Count - 1].CreatedAt.Value : list [list.Count - 1].registDT;
		
		DateTime st2 = todayDT;
		
		LogManager.D("st2 : " + st2 + ", et2 : " + et2);
		
		et2 = FormatUtils.ConvertOnlyDate (et2);
		st2 = FormatUtils.ConvertOnlyDate (st2);
		
		LogManager.D("st2 : " + st2 + ", et2 : " + et2);
		
		TimeSpan ts2 = et2 - st2;
		LogManager.D("TimeSpan2 : " + ts2.Days);
	
		// 오늘이면 리스트를 반환 안하고 FAILED 리턴 
		if (ts2.Days == 0) {
			callback.Complete(CompleteCallback.FAILED, null);
			yield break;
		}
	
		LogManager.D ("last step : " + list [list.Count - 1].step);
		
		// A full streak of five records ending at step 5 comes back as an empty list, so the
		// caller starts over.
		if (list.Count == 5 && list [list.Count - 1].step == 5) {
			list.Clear ();

			callback.Complete(CompleteCallback.OK, list);
			yield break;
		}
		
		// The last claim is two or more days old, so the streak is broken and an empty list is
		// reported.
		if (ts2.Days <= -2) {
			list.Clear ();
			
			callback.Complete(CompleteCallback.OK, list);
			yield break;
		}
		
		// The last claim was yesterday, so the streak continues and the remaining records are
		// returned oldest first.
		if (ts2.Days == -1) {
			callback.Complete(CompleteCallback.OK, list);
			yield break;
		}
		
		if (ts2.Days == 0) {
			callback.Complete(CompleteCallback.FAILED, null);
			yield break;
		}
		
		if (list.Count >= 5) {
			callback.Complete(CompleteCallback.FAILED, null);
			yield break;
		}
		
		callback.Complete(CompleteCallback.OK, list);
	}
	
	/// <summary>
	/// Finds the newest TimeBonus record with positive points registered after local midnight
	/// today. From it, fills a TimeBonusCanBean with whether a bonus is open, the step to open, and
	/// the last claim time.
	/// </summary>
	public IEnumerator GetLastTimeBonus(CompleteCallback callback) {
		yield return null;
		
		TimeBonusCanBean bean = new TimeBonusCanBean ();
		
		// 오늘 00시 이후의 데이터를 최근 순서대로 가져옴.
		string today = DateTime.Now.ToString ("yyyy-MM-dd") + " 00:00:00";
		DateTime todayDT = DateTime.Parse (today);

        ParseQuery<TimeBonusModel> query = new ParseQuery<TimeBonusModel> ()
			.WhereEqualTo ("bonusType", BonusType.TimeBonus)
			.WhereEqualTo ("potUser", ParseUser.CurrentUser)
			.WhereGreaterThan ("registDT", todayDT)
			.WhereGreaterThan ("point", 0)
			.OrderByDescending ("registDT");		
		
		Task<TimeBonusModel> t = query.FirstAsync ();
		while (!t.IsCompleted) {
			yield return null;
		}
		
		// A faulted or canceled query is treated as no claim today: the bonus is open at step 1,
		// and lastDateTime is set one day back.
		if (t.IsFaulted || t.IsCanceled) {
			bean.isCanBonus = true;
			bean.openStepID = 1;
			bean.lastDateTime = DateTime.Now.AddDays(-1);
			callback.Complete (CompleteCallback.OK, bean);
			yield break;
		}
		
		TimeBonusModel timeBonus = t.Result;
		DateTime registDT = timeBonus.registDT;
		long step = timeBonus.step;
		bean.lastDateTime = registDT;
		
		// Uses local DateTime.Now, matching how registDT is written in the collect methods.
		TimeSpan ts = DateTime.Now - registDT;
		double minute = ts.TotalMinutes;
		
		LogManager.D ("GetLastTimeBonus, registDT : " + registDT.ToString());
		LogManager.D ("GetLastTimeBonus, DateTime.Now : " + DateTime.Now.ToString());
		LogManager.D ("GetLastTimeBonus, minute : " + minute);
		
		// Once PerTimeBonusMinute minutes have passed, the next step opens, wrapping after 3.
		// Example: last step 3 gives 4, which resets to 1. Otherwise the bean goes back with only
		// lastDateTime set.
		if (BuildSettings.instance.PerTimeBonusMinute <= minute) {
			bean.isCanBonus = true;
			bean.openStepID = (int) (step + 1);
			if (bean.openStepID > 3) {
				bean.openStepID = 1;
			}
			callback.Complete (CompleteCallback.OK, bean);
            yield break;
		}
		
		callback.Complete (CompleteCallback.OK, bean);
	}
	
	/// <summary>
	/// Loads every CodeDailyBonusModel row for dayIndex and reports OK with them as a list, which
	/// may be empty. The progress indicator is shown only when the callback asks for it, and hidden
	/// after Complete runs.
	/// </summary>
	public IEnumerator GetDailyBonus(int dayIndex, CompleteCallback callback) {
		yield return null;

		LogManager.D ("GetDailyBonus, dayIndex : " + dayIndex);

		if (callback != null && callback.isShowProgress) {
			ProgressUtils.instance.Show("GET_DAILY_BONUS");
		}

		ParseQuery<CodeDailyBonusModel> query = new ParseQuery<CodeDailyBonusModel> ()
			.WhereEqualTo("dayIndex", dayIndex);
		Task<IEnumerable<CodeDailyBonusModel>> t = query.FindAsync ();
		while (!t.IsCompleted) {
			yield return null;	
		}
		
		if (t.IsFaulted || t.IsCanceled) {

			if(callback != null) {
				callback.Complete(CompleteCallback.FAILED, null);
			}

			if (callback != null && callback.isShowProgress) {
				ProgressUtils.instance.Hide("GET_DAILY_BONUS");
			}

			yield break;
		}

		List<CodeDailyBonusModel> list = new List<CodeDailyBonusModel> ();

		// Guards the copy so a null result still reports an empty list rather than failing.
		if (t.Result != null) {
			IEnumerable<CodeDailyBonusModel> models = t.Result;
			foreach(CodeDailyBonusModel m in models) {
				list.Add(m);
			}
		}
		
		if(callback != null) {
			callback.Complete(CompleteCallback.OK, list);
		}

		if (callback != null && callback.isShowProgress) {
			ProgressUtils.instance.Hide("GET_DAILY_BONUS");
		}
	}

	/// <summary>
	/// Picks one CodeDailyMultiModel for dayIndex at random, weighted by its rate, and reports that
	/// single model.
	/// </summary>
	public IEnumerator GetDailyBonusMulti(int dayIndex, CompleteCallback callback) {
		yield return null;
		
		if (callback != null && callback.isShowProgress) {
			ProgressUtils.instance.Show("GET_DAILY_BONUS_MULTI");
		}

		ParseQuery<CodeDailyMultiModel> query = new ParseQuery<CodeDailyMultiModel> ()
			.WhereEqualTo("dayIndex", dayIndex).OrderBy("rate");

		Task<IEnumerable<CodeDailyMultiModel>> t = query.FindAsync ();
		while (!t.IsCompleted) {
			yield return null;	
		}
		
		if (t.IsFaulted || t.IsCanceled) {
			if(callback != null) {
				callback.Complete(CompleteCallback.FAILED, null);
			}

			if (callback != null && callback.isShowProgress) {
				ProgressUtils.instance.Hide("GET_DAILY_BONUS_MULTI");
			}

			yield break;
		}

		List<CodeDailyMultiModel> multiList = new List<CodeDailyMultiModel> ();

		IEnumerable<CodeDailyMultiModel> models = t.Result;
		foreach(CodeDailyMultiModel m in models) {
			multiList.Add(m);
		}

		List<CodeDailyMultiModel> list = new List<CodeDailyMultiModel> ();
		
		// Each model is appended rate times. Example: rates 1 and 3 give four entries, three of
		// which are the second model. A rate of zero or less leaves a model out entirely.
		foreach(CodeDailyMultiModel m in multiList) {
			for(int i = 0; i < m.rate; i ++) {
				list.Add(m);
			}
		}
		
		int random = (int) unityRandom.Range (0, list.Count - 1);
		
		CodeDailyMultiModel model = list[random];		
			
		if(callback != null) {
			callback.Complete(CompleteCallback.OK, model);
		}

		if (callback != null && callback.isShowProgress) {
			ProgressUtils.instance.Hide("GET_DAILY_BONUS_MULTI");
		}
	}

	/// <summary>
	/// Forwards to the full overload with step 0 and waits for it to finish.
	/// </summary>
	public IEnumerator CollectBonus_Type(bool isShowProgress, string bonusType, long basicPoint, int multiple, bool isViewAd, string viewAdType, CompleteCallback callback) {
		yield return StartCoroutine(CollectBonus_Type (isShowProgress, bonusType, basicPoint, multiple, isViewAd, viewAdType, 0, callback));
	}
	
	/// <summary>
	/// Records a bonus of any type and credits it to the user. The coins are added locally before
	/// either save is started.
	/// </summary>
	public IEnumerator CollectBonus_Type(bool isShowProgress, string bonusType, long basicPoint, int multiple, bool isViewAd, string viewAdType, int step, CompleteCallback callback) {
		yield return null;
		
		LogManager.D ("CollectBonus_Type, isShowProgress : " + isShowProgress);
		
		if (isShowProgress) {
			ProgressUtils.instance.Show("COLLECT_TIME_BONUS_TYPE");
		}

		TimeBonusModel model = new TimeBonusModel ();
		model.bonusType = bonusType;
		model.potUser = ParseUser.CurrentUser;
		model.step = step;
		model.basicPoint = basicPoint;
		// The multiple applies only when an ad was viewed. Example: basicPoint 100, multiple 3 and
		// an ad gives 300; without an ad it gives 100, though multiple is still stored as 3.
		model.point = isViewAd ? basicPoint * multiple : basicPoint;
		model.multiple = multiple;
		model.isViewAd = isViewAd;
		// Captured before IncrementCoins, so the record keeps the balance from before this bonus.
		model.beforePointBalance = UserController.instance.GetCoins ();
		model.viewAdType = viewAdType;
		model.registDT = DateTime.Now;
		
		// 사용자 Score 증가
		UserController.instance.IncrementCoins(model.point);
		
		if (bonusType.Equals(BonusType.WelcomeBonus)) {
			UserController.instance.UserModel.isRegistBonus = true;
		} else if (bonusType.Equals(BonusType.FreeBonus)) {
			UserController.instance.UserModel.countOfFreeBonus++;
		}
		
		// Both saves run at the same time. The loop waits for both to complete, and the callback
		// then reports OK whatever their outcome.
		Task userSave = UserController.instance.UserModel.ParseUser.SaveAsync();
		Task modelSave = model.SaveAsync();
		
		while (!userSave.IsCompleted || !modelSave.IsCompleted) {
			yield return null;
		}
		
		if (callback != null) {
			callback.Complete(CompleteCallback.OK, null);
		}

		if (isShowProgress) {
			ProgressUtils.instance.Hide("COLLECT_TIME_BONUS_TYPE");
		}
	}

	/// <summary>
	/// Credits a time bonus for stepID, with the coin values taken from the local BonusEntity for
	/// BonusGame at that step. An ad view multiplies the coins by VideoBonus. The progress
	/// indicator is always shown here, unlike in CollectBonus_Type.
	/// </summary>
	public IEnumerator CollectBonus(int stepID, bool isViewAd, string viewAdType, CompleteCallback callback)
	{
		yield return null;
		
		ProgressUtils.instance.Show("COLLECT_TIME_BONUS");
		
		BonusEntity entity = LocalDataService.GetInstance ().GetBonusEntity (BonusType.BonusGame, stepID);
		
		LogManager.D ("entity : " + entity.ToString ());
		
		TimeBonusModel model = new TimeBonusModel ();
		model.bonusType = BonusType.TimeBonus;
		model.potUser = ParseUser.CurrentUser;
		model.step = stepID;
		model.basicPoint = entity.BonusCoins;
		model.point = entity.BonusCoins;
		model.multiple = 1;
		model.isViewAd = isViewAd;
		model.beforePointBalance = UserController.instance.GetCoins ();
		model.viewAdType = viewAdType;
		model.registDT = DateTime.Now;
		
		if (isViewAd) {
			model.point = entity.BonusCoins * entity.VideoBonus;
			model.multiple = entity.VideoBonus;
		}
		
		Task modelSave = model.SaveAsync();
		
		// 사용자 Score 증가
		UserController.instance.IncrementCoins(model.point);
		// Stored in UTC, while registDT on the record is local time.
		UserController.instance.UserModel.lastTimeBonusDT = System.DateTime.UtcNow;
        Task userSave = UserController.instance.UserModel.ParseUser.SaveAsync();
		
		while (!modelSave.IsCompleted || !userSave.IsCompleted) {
			yield return null;	
		}
		
		if(callback != null) {
			callback.Complete(CompleteCallback.OK, null);
		}
		
		ProgressUtils.instance.Hide("COLLECT_TIME_BONUS");
	}
	
	/// <summary>
	/// Loads all CodeVideoFreeBonusModel rows with no filter and reports them as a list.
	/// </summary>
	public IEnumerator GetCodeVideoFreeBonusList(CompleteCallback callback) {
		yield return null;
		
		ParseQuery<CodeVideoFreeBonusModel> query = new ParseQuery<CodeVideoFreeBonusModel> ();
		
		Task<IEnumerable<CodeVideoFreeBonusModel>> t = query.FindAsync ();
		while (!t.IsCompleted) {
			yield return null;	
		}
		
		if (t.IsFaulted || t.IsCanceled) {
			if(callback != null) {
				callback.Complete(CompleteCallback.FAILED, null);
			}
			yield break;
		}
		
		IEnumerable<CodeVideoFreeBonusModel> models = t.Result;
		
		List<CodeVideoFreeBonusModel> list = new List<CodeVideoFreeBonusModel> ();
		
		foreach(CodeVideoFreeBonusModel m in models) {
			list.Add(m);
		}
		
		if(callback != null) {
			callback.Complete(CompleteCallback.OK, list);
		}
	}
	
	/// <summary>
	/// Filled by the first successful fetch in GetVideoFreeBonus and reused afterwards. Nothing in
	/// this class clears it.
	/// </summary>
	private List<CodeVideoFreeBonusModel> videoFreeBonusList;
	
	public IEnumerator GetVideoFreeBonus(CompleteCallback callback) 
	{	
		yield return null;

		ProgressUtils.instance.Show ("GET_VIDEO_FREE_BONUS");

		// The table is fetched only when the cache is empty. The delegate stores whatever payload
		// arrives, which is null on FAILED, so the check after the fetch catches a failed load.
		if(videoFreeBonusList == null || videoFreeBonusList.Count < 1) {
			CompleteCallback listCallback = new CompleteCallback ();
			listCallback.SetParseCallback (delegate (int returnCode, object obj){
				videoFreeBonusList = (List<CodeVideoFreeBonusModel>) obj;
			});
		
			yield return StartCoroutine (GetCodeVideoFreeBonusList (listCallback));
			if (videoFreeBonusList == null || videoFreeBonusList.Count < 1) {
				if(callback != null) {
					callback.Complete(CompleteCallback.FAILED, null);
				}
				ProgressUtils.instance.Hide ("GET_VIDEO_FREE_BONUS");
				yield break;
			}
		}

		// 가중치 적용	
		List<CodeVideoFreeBonusModel> list = new List<CodeVideoFreeBonusModel> ();
		
		// Each model appears videoBonus times, so a model with a larger videoBonus is
		// proportionally more likely to be picked.
		foreach (CodeVideoFreeBonusModel m in videoFreeBonusList) {
			for (int i = 0; i < m.videoBonus; i++) {
				list.Add(m);
			}
		}
		
		int random = (int) unityRandom.Range (0, list.Count - 1);
		CodeVideoFreeBonusModel model = list [random];
		
		LogManager.D ("GetVideoFreeBonus, list.Count : " + list.Count);
		LogManager.D ("GetVideoFreeBonus, random : " + random);
		LogManager.D ("GetVideoFreeBonus, model : " + model.ToString());
		
		if(callback != null) {
			callback.Complete(CompleteCallback.OK, model);
		}
		
		ProgressUtils.instance.Hide ("GET_VIDEO_FREE_BONUS");
	}
	
	/// <summary>
	/// Writes an ad-view log entry holding the bonus type, the number of ad-viewed records in the
	/// last 24 hours, and the cached ad view count. The save is only started: the coroutine ends
	/// without waiting for it.
	/// </summary>
	public IEnumerator InsertLogAllAdView(string bonusType)
	{
		yield return null;

		LogAllAdViewModel model = new LogAllAdViewModel ();
		model.potUser = ParseUser.CurrentUser;
		model.bonusType = bonusType;

		// 24시간 시청한 광고를 조회
		Task<int> t = new ParseQuery<TimeBonusModel> ()
			.WhereEqualTo ("isViewAd", true).WhereEqualTo ("potUser", ParseUser.CurrentUser)
				.WhereGreaterThanOrEqualTo ("registDT", System.DateTime.Now.AddDays(-1)).CountAsync ();

		while (!t.IsCompleted) {
			yield return null;
		}

		// −1 stays in the log entry when the count query faulted or was canceled.
		int countOfView24Hour = -1;		

		if (t.IsFaulted || t.IsCanceled) {
			// 오류가 없을 때만 count를 가져옴.
		} else {
			countOfView24Hour = t.Result;
		}

		model.countOfView24Hour = countOfView24Hour;
		// This is the value last stored on UserModel, which AsyncCountOfAdView refreshes.
		model.adViewCount = UserController.instance.UserModel.adViewCount;

		// 로그를 기록.
		model.SaveAsync ();
	}

}
