/*
 * Holds the signed-in player's state across scenes as a persistent singleton. It logs in or
 * registers through UserService, loads server config and code tables into LocalDataService, and
 * then builds the UserModel from the current Parse user. Both Login and RegistUser end with
 * Initialize followed by SetUserInfoAndLobby, so the model is only ready once those coroutines
 * finish. Coin, experience and win methods change the model in memory, and SaveUserInfo pushes it
 * to the server. A clock coroutine restarted from FixedUpdate refreshes the free bonus count when
 * it sees 00:00, and free-spin entities are kept per stage number.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using Parse;

using DG.Tweening;

public class UserController : MonoBehaviour
{
	public static UserController instance;

	private bool currentLoginUser;
	[HideInInspector]
	private UserModel userModel;

	/// <summary>
	/// Keyed by stage number. AddFreeSpinEntity merges spin counts into an existing key, while
	/// SetFreeSpinEntity only replaces keys that already exist.
	/// </summary>
	private Dictionary<int, FreeSpinEntity> dictFreeSpinEntity = new Dictionary<int, FreeSpinEntity> ();
	private bool onAutoSpin;

	/// <summary>
	/// Raised only after a midnight check has stored a successful free bonus count and started the
	/// save.
	/// </summary>
	public static event Action onChangeDay;

	/// <summary>
	/// Guards against overlapping clock checks: FixedUpdate starts CheckTimeDay only while this is
	/// false, and CheckTimeDay clears it when its cycle is done.
	/// </summary>
	bool ingCheckTimeDay = false;

	void Awake()
	{
		// Only the first instance becomes the singleton and survives scene loads. Later copies are
		// not destroyed, but they still get a UserService below.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
			DontDestroyOnLoad (this.gameObject);
		}

		// 유저 서비스 추가
		if (!GetComponent<UserService> ()) {
			this.gameObject.AddComponent<UserService> ();
		}
	}

	void FixedUpdate()
	{
		if (ingCheckTimeDay == false) {
			ingCheckTimeDay = true;
			StartCoroutine (CheckTimeDay ());
		}
	}

	private List<UserCharacterModel> characterList;

	public List<UserCharacterModel> CharacterList {
		get {
			return characterList;
		}
	}

	/// <summary>
	/// Scans the whole list for a characterID equal to the enum's int value. It returns false while
	/// the list is still null, which is the case until InitCharacterList's callback has run.
	/// </summary>
	public bool IsExistCharacter(EnumCharacterType characterType)
	{
		bool isExist = false;
		if (characterList == null) {
			isExist = false;
		} else {
			int checkValue = (int)characterType;
			foreach (UserCharacterModel model in characterList) {
				if (model.characterID == checkValue) {
					isExist = true;
				}
			}
		}

		LogManager.D("IsExistCharacter, isExist : " + isExist);

		return isExist;
	}	

	bool spinOnceAgainByPaid = false;
	/// <summary>
	/// Waits one frame and then 60 seconds before formatting the local time as HH:mm. For example,
	/// a cycle started at 23:59:30 checks at about 00:00:30, reads "00:00", deletes yesterday's
	/// local data and refetches today's free bonus count.
	/// </summary>
	private IEnumerator CheckTimeDay()
	{
		yield return null;

		LogManager.D ("CheckTimeDay [1]");
		yield return new WaitForSeconds (60);

		string time = DateTime.Now.ToString ("HH:mm");
		LogManager.D ("CheckTimeDay [2], time : " + time);
		if (string.IsNullOrEmpty (time) == false && time.Equals ("00:00") == true) {
			// delete yesterday data
			LocalDataService.GetInstance().DeleteYesterdayData();

			if (UserService.instance != null) {
				CompleteCallback callback = new CompleteCallback ();
				callback.SetParseCallback ((int returnCode, object obj) => {
					// A failed count, or no signed-in user, leaves the model as it is.
					if (returnCode != CompleteCallback.OK || userModel == null) return;
					int countOfFreeBonus = (int)obj;
					userModel.countOfFreeBonus = countOfFreeBonus;
					SaveUserInfo ();

					if (onChangeDay != null) {
						onChangeDay ();
					}
				});

				// Cleared before the request is started, so the next FixedUpdate begins a new
				// cycle while the bonus count request is still pending.
				ingCheckTimeDay = false;
				StartCoroutine (UserService.instance.GetCountOfTodayBonus (false, BonusType.FreeBonus, callback));
			}
		} else {
			ingCheckTimeDay = false;
		}
		yield break;
	}

	public bool OnAutoSpin
	{
		set { onAutoSpin = value; }
		get { return onAutoSpin; }
	}

	private LevelEntity currentLevelEntity;
	private LevelEntity nextLevelEntity;

	/// <summary>
	/// Runs each load in turn, and each waits for its predecessor to finish. InitLocalDB runs last,
	/// after the level list has been stored.
	/// </summary>
	public IEnumerator Initialize()
	{
		// load config
		yield return StartCoroutine (InitializeConfig());

		// load timeBonusList
		yield return StartCoroutine (InitializeTimeBonusList());

		// load codePaymentList
		yield return StartCoroutine (InitializePaymentList());

		// load betCoinsList
		yield return StartCoroutine (InitializeBetCoinsList());

		// load levelList
		yield return StartCoroutine (InitializeLevelList());

		// delete local db
		InitLocalDB ();
	}

	/// <summary>
	/// Does nothing when no Parse user is cached. In debug mode, a non-empty TEST_LOGIN_ID replaces
	/// the cached user's ID for this login.
	/// </summary>
	public IEnumerator TryLogin()
	{
		if (UserService.instance.HasCurrentParseUser () == true) {
			string userID = UserService.instance.GetUserID ();
			LogManager.D ("userID [1] : " + userID);
			if (string.IsNullOrEmpty (BuildSettings.instance.TEST_LOGIN_ID) == false && BuildSettings.instance.DebugMode == true) {
				userID = BuildSettings.instance.TEST_LOGIN_ID;
			}
			LogManager.D ("userID [2] : " + userID);
			yield return StartCoroutine (Login (userID));
		}
	}

	public bool CheckLoginUser()
	{
		return UserService.instance.HasCurrentParseUser ();
	}

	/**
	 * regist 
	 * nickName : can be null and empty
	 */
	public IEnumerator RegistUser(string id, string nickName, string email, EnumUserType userType, Action succeedLoginCallback = null)
	{
		bool registeredUser = false;

		CompleteCallback callback = new CompleteCallback ();
		// The callback overwrites this value. OK leads to Initialize and model setup; Duplicate
		// falls back to Login with the same id; any other code does neither.
		int resultCode = -2000;
		callback.SetParseCallback ((int returnCode, object obj) => {
			resultCode = returnCode;
			LogManager.D ("SetParseCallback , returnCode : " + returnCode);
			if (returnCode == CompleteCallback.OK) {
				UserModel model = (UserModel)obj;
				if (LogManager.EnableDebugLog) {
					LogManager.D ("model : " + model.ToString ());
				}
				instance.UserModel = model;
			} else if (returnCode == CompleteCallback.Duplicate) {
				LogManager.D ("login retry : " + id);
			} else {

			}

			registeredUser = true;
		});

		// regist user
		yield return StartCoroutine (UserService.instance.RegistUser_Coroutine (id, nickName, email, userType, callback));

		// Registration may report back after its coroutine returns. The flag is set for every
		// return code, so this loop ends once the callback fires, whatever the result.
		while (registeredUser == false) {
			yield return null;
		}

		if(resultCode == CompleteCallback.OK) {
			// init user
			yield return StartCoroutine(instance.Initialize());

			// set user info
			SetUserInfoAndLobby();
		}

		if (resultCode == CompleteCallback.Duplicate) {
			// already registed user. try login to received user info.
			yield return StartCoroutine(Login(id));
		}

		// Called after every outcome, including failed registration, so callers must check
		// UserModel themselves.
		if (succeedLoginCallback != null) {
			succeedLoginCallback.Invoke ();
		}
	}

	public IEnumerator Login(string userID)
	{
		// Up to COMMON_RETRY_COUNT attempts are made, each followed by a 3 second pause, and the
		// loop stops early on success or on the ParseException codes below. With a count of 3 and
		// repeated network errors, there are three attempts, about 9 seconds of waiting, then
		// logout and the alert. A count of 0 skips the loop and goes straight to the failure path.
		bool successLogin = false;
		bool invalidTokenError = false;
		bool notRegisterUser = false;

		for(int i = 0; i < BuildSettings.instance.COMMON_RETRY_COUNT; i++) {
			LogManager.D(this, "Login Retry : " + i);

			Coroutine <int> result = this.SCoroutine<int>(
				UserService.instance.Login(userID, BuildSettings.instance.DebugMode)
			);

			yield return result.coroutine;
			// Failure is detected only through an exception raised while reading result.Value.
			try {
				LogManager.D(this, "" + result.Value);
				successLogin = true;
			} catch (ParseException pe) {
				// OtherCause is treated like an expired session: no retry, just logout.
				if (pe.Code == ParseException.ErrorCode.InvalidSessionToken || pe.Code == ParseException.ErrorCode.OtherCause) {
					// 토큰 만료
					successLogin = false;
					invalidTokenError = true;
				} else if (pe.Code == ParseException.ErrorCode.ObjectNotFound) {
					// DB에 저장된 유저 정보가 없을때. (DB Delete 작업하면서 발생함.)
					successLogin = false;
					notRegisterUser = true;
				}
			} catch (Exception e) {
				LogManager.E(e.Message);
				successLogin = false;
			}

			if (successLogin) {
				break;
			}

			if (invalidTokenError) {
				break;
			}

			if (notRegisterUser) {
				break;
			}

			yield return new WaitForSeconds(3);
		}

		// Every failure path logs out the Parse user. Only the generic path shows an alert, and
		// answering YES sends the player to the login scene.
		if (successLogin == false) {
			LogManager.E ("Login failed.");
			if(invalidTokenError) {
				yield return StartCoroutine(UserService.instance.LogoutCoroutine (null));
			} else if (notRegisterUser) {
				yield return StartCoroutine(UserService.instance.LogoutCoroutine (null));
			} else {
				yield return StartCoroutine(UserService.instance.LogoutCoroutine (null));

				AlertUtils alert = AlertUtils.instance;
				bool doAnswer = false;
				alert.SetOnClickCallback (AlertType.NetworkError, Messages.MSG_LOGIN_FAILED, (int index, object obj) => {
					doAnswer = true;
					if(index == AlertUtils.YES) {
						LoadingController.instance.SimpleGO(EnumSceneType.NONE, EnumSceneType.LOGIN);
					}
				});
				alert.SetButtonOnlyOne ();
				alert.Show ();
								
				// Holds this coroutine until the alert is answered, so the caller does not
				// continue before the user responds.
				while(doAnswer == false) {
					yield return null;
				}
			}
		} else {
			// init user
			yield return StartCoroutine (instance.Initialize ());

			// set user info
			SetUserInfoAndLobby ();

			// The saved sound preference becomes the global listener volume: 0.9 when on, 0 when
			// off.
			if (userModel != null) {
				if (userModel.isSound == true) {
					AudioListener.volume = 0.9f;
				} else {
					AudioListener.volume = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Clears only the local cache; the server session is left as it is. The level entities are
	/// reset so that CurrentLevelEntity and AddExp reload them for the next user.
	/// </summary>
	public void Logout()
	{
		currentLevelEntity = null;
		nextLevelEntity = null;

		currentLoginUser = false;

		userModel = null;
	}

	/**
	 * user model 
	 */

	public UserModel UserModel {
		set { 
			userModel = value;
		}
		get {
			 return userModel;
		}
	}

	/// <summary>
	/// Loads lazily from LocalDataService using the model's exp when the cache is null or holds an
	/// ID below 1. Errors are logged and the cached value, possibly null, is returned. Without a
	/// model, no load happens.
	/// </summary>
	public LevelEntity CurrentLevelEntity {
		get {
			try {
				if(userModel == null) {
				}
				if(currentLevelEntity == null || currentLevelEntity.ID < 1 ) {
					if(LocalDataService.GetInstance () != null && userModel != null) {
						currentLevelEntity = LocalDataService.GetInstance ().GetCurrentLevelInfo (userModel.exp);
					}
				}
			} catch(Exception e) {
				LogManager.E("e : " + e.ToString());
			}
			
			return currentLevelEntity;
		}
	}

	/// <summary>
	/// Needs a non-null userModel and loaded level data. A level-up needs exp to strictly exceed
	/// the next level's EXP, and at most one level is gained per call. Example: exp 90, next EXP
	/// 100, add 20 gives 110 &gt; 100, so level becomes the next ID, its LevelBonus is added to
	/// coins and the next level is looked up from 110. Adding 10 instead gives exactly 100, so
	/// there is no level-up. Nothing here saves the change.
	/// </summary>
	public void AddExp(long exp)
	{
		if (currentLevelEntity == null) {
			currentLevelEntity = LocalDataService.GetInstance ().GetCurrentLevelInfo (userModel.exp);
		}

		if (nextLevelEntity == null) {
			nextLevelEntity = LocalDataService.GetInstance ().GetNextLevelInfo (userModel.exp);
		}

		userModel.exp += exp;
		if (userModel.exp > nextLevelEntity.EXP) {
			userModel.level = nextLevelEntity.ID;
			IncrementCoins (nextLevelEntity.LevelBonus);
			currentLevelEntity = nextLevelEntity;
			nextLevelEntity = LocalDataService.GetInstance ().GetNextLevelInfo (userModel.exp);

		}
	}

	/// <summary>
	/// Subtracts without any floor, and does nothing when no user is loaded.
	/// </summary>
	public void DecrementCoins(long coins)
	{
		if (userModel != null) {
			userModel.UserCoins -= coins;
			LogManager.D ("Decrement User Coins : " + coins + ", Total Coins : " + userModel.UserCoins);
		}
	}

	public void IncrementCoins(long coins)
	{
		if (userModel != null) {
			userModel.UserCoins += coins;
			LogManager.D ("Increment User Coins : " + coins + ", Total Coins : " + userModel.UserCoins + ", before : " + userModel.BeforeApplyUserCoins);
		}
	}

	public void SetCoins(long totalCoins)
	{
		if (userModel != null) {
			userModel.UserCoins = totalCoins;
		}
	}

	/// <summary>
	/// Returns 0 when no user is loaded, which callers cannot tell apart from a zero balance.
	/// </summary>
	public long GetCoins()
	{
		if (userModel != null) {
			return userModel.UserCoins;
		}
		return 0;
	}

	public long GetBeforeApplyUserCoins()
	{
		if (userModel != null) {
			return userModel.BeforeApplyUserCoins;
		}
		return 0;
	}

	/// <summary>
	/// Setting true calls DontDestroyOnLoad again; setting false does not undo persistence.
	/// </summary>
	public bool CurrentLoginUser {
		set { 
			currentLoginUser = value;
			if (currentLoginUser) {
				DontDestroyOnLoad (this);
			}
		}
		get { return currentLoginUser; }
	}

	/// <summary>
	/// Starts the save and returns at once. The task is discarded, so callers get no completion or
	/// error signal. A loaded userModel is required.
	/// </summary>
	public void SaveUserInfo()
	{
		userModel.ParseUser.SaveAsync ();
	}

	/// <summary>
	/// Waits a frame, then polls the save task. On fault or cancel, the first inner exception is
	/// thrown as a ParseException, which ends the coroutine, so the callback is only ever called
	/// with OK.
	/// </summary>
	public IEnumerator SaveUserInfo(CompleteCallback callback)
	{
		yield return null;
		Task t = userModel.ParseUser.SaveAsync ();
		while (!t.IsCompleted) {
			yield return null;
		}
		if (t.IsFaulted || t.IsCanceled) { 
			foreach (Exception error in t.Exception.InnerExceptions) { 
				throw (ParseException)error; 
			}
		}

		if (callback != null) {
			callback.Complete (CompleteCallback.OK, null);
		}
	}

	public void IncrementSpin()
	{
		userModel.totalSpinCount++;
	}

	void IncrementWin()
	{
		userModel.winCount++;
	}

	void IncrementBiggestWinPoint(long winPoint)
	{
		if (userModel.biggestWinPoint < winPoint) {
			userModel.biggestWinPoint = winPoint;
		}
	}

	/// <summary>
	/// One call counts a win, keeps the largest single win and adds to the total. Example: biggest
	/// 500 and a win of 300 raise winCount by one, leave biggest at 500 and add 300 to
	/// totalWinPoint.
	/// </summary>
	public void IncremnetWinPoint(long winPoint)
	{
		IncrementWin ();
		IncrementBiggestWinPoint (winPoint);
		userModel.totalWinPoint += winPoint;
	}

	public bool SpinOnceAgainByPaid
	{
		set { spinOnceAgainByPaid = value; }
		get { return spinOnceAgainByPaid; }
	}

	/** 
	 * FreeSpin 
	 */
	public void AddFreeSpinEntity(int stageNumber, FreeSpinEntity entity)
	{
		// For an existing stage, only TotalFreeSpinCount is added to the stored entity, so 5
		// stored plus 10 incoming gives 15 and the incoming entity's other fields are ignored. A
		// new stage stores the passed entity.
		if (dictFreeSpinEntity.ContainsKey (stageNumber)) {
			dictFreeSpinEntity [stageNumber].TotalFreeSpinCount = dictFreeSpinEntity [stageNumber].TotalFreeSpinCount + entity.TotalFreeSpinCount;
		} else {
			dictFreeSpinEntity.Add (stageNumber, entity);
		}
	}

	/// <summary>
	/// Returns null when the stage has no entry.
	/// </summary>
	public FreeSpinEntity GetFreeSpinEntity(int stageNumber)
	{
		if (dictFreeSpinEntity.ContainsKey (stageNumber)) {
			return dictFreeSpinEntity [stageNumber];
		}
		return null;
	}

	/// <summary>
	/// Unknown stages are ignored here, unlike AddFreeSpinEntity, which inserts them.
	/// </summary>
	public void SetFreeSpinEntity(int stageNumber, FreeSpinEntity freeSpinEntity)
	{
		if (dictFreeSpinEntity.ContainsKey (stageNumber)) {
			dictFreeSpinEntity [stageNumber] = freeSpinEntity;
		}
	}

	public void RemoveFreeSpinEntity(int stageNumber)
	{
		if (dictFreeSpinEntity.ContainsKey (stageNumber)) {
			dictFreeSpinEntity.Remove (stageNumber);
		}
	}

	[HideInInspector]
	public bool isTakeNewCharacter;

	#region initialize from server

	/// <summary>
	/// Runs at the end of Initialize, after all code lists have been stored.
	/// </summary>
	void InitLocalDB()
	{
		// 앱 버전 정보 업데이트
		LocalDataService.GetInstance ().VersionUpdate ();

		// 날짜가 지난 카운트 정보 삭제.
		LocalDataService.GetInstance ().DeleteYesterdayData ();
	}

	#region do initialize 

	/// <summary>
	/// Waits for the Parse config fetch. Each key overwrites its BuildSettings value only when it
	/// is present with the requested type, so absent keys keep the values already set. The
	/// platform-specific keys use the iOS name on iOS and the Android name on every other platform.
	/// </summary>
	IEnumerator InitializeConfig()
	{
		Task<ParseConfig> t = ParseConfig.GetAsync ();

		// Wait for Unity to finish the asynchronous call.
		while (!t.IsCompleted) {
			yield return null;
		}
		
		ParseConfig config = t.Result;

		int intValue = 1;
		string keyName = "AdvertiseUseType_Android";
		if (BuildSettings.platformTypeID == EnumPlatformType.IOS) {
			keyName = "AdvertiseUseType_iOS";
		}
		LogManager.D ("keyName : " + keyName);
		if (config.TryGetValue<int> (keyName, out intValue)) {
			BuildSettings.instance.AdvertiseUseType = intValue;
		}
		LogManager.D ("AdvertiseUseType : " + BuildSettings.instance.AdvertiseUseType);

		// 공통 재시도 횟수
		if (config.TryGetValue<int> ("COMMON_RETRY_COUNT", out intValue)) {
			BuildSettings.instance.COMMON_RETRY_COUNT = intValue;
		}
		LogManager.D ("COMMON_RETRY_COUNT : " + BuildSettings.instance.COMMON_RETRY_COUNT);

		// 최소 점수
		if (config.TryGetValue<int> ("MinPointOfStage", out intValue)) {
			BuildSettings.instance.MinPointOfStage = intValue;
		}
		LogManager.D ("MinPointOfStage : " + BuildSettings.instance.MinPointOfStage);

		// 무료콜 패키지
		if (config.TryGetValue<int> ("PackageTypeID_FreeOpen", out intValue)) {
			BuildSettings.instance.PackageTypeID_FreeOpen = intValue;
		}
		LogManager.D ("PackageTypeID_FreeOpen : " + BuildSettings.instance.PackageTypeID_FreeOpen);

		// 유료 패키지
		if (config.TryGetValue<int> ("PackageTypeID_Payment", out intValue)) {
			BuildSettings.instance.PackageTypeID_Payment = intValue;
		}
		LogManager.D ("PackageTypeID_Payment : " + BuildSettings.instance.PackageTypeID_Payment);

		// 지급받는 시간 주기
		if (config.TryGetValue<int> ("PerTimeBonusMinute", out intValue)) {
			BuildSettings.instance.PerTimeBonusMinute = intValue;
		}
		LogManager.D ("PerTimeBonusMinute : " + BuildSettings.instance.PerTimeBonusMinute);

		// 보너스 별  point
		if (config.TryGetValue<int> ("PointByGift", out intValue)) {
			BuildSettings.instance.PointByGift = intValue;
		}
		LogManager.D ("PointByGift : " + BuildSettings.instance.PointByGift);

		// 추가 보상 배수
		if (config.TryGetValue<int>("WatchFreeBonusMegaX", out intValue)) {
			BuildSettings.instance.WatchFreeBonusMegaX = intValue;
		}
		LogManager.D ("PointByGift : " + BuildSettings.instance.WatchFreeBonusMegaX);

		string strValue = string.Empty;
		if (config.TryGetValue<string> ("URL_Market_IOS", out strValue)) {
			BuildSettings.instance.URL_Market_IOS = strValue;
		}
		LogManager.D ("URL_Market_IOS : " + BuildSettings.instance.URL_Market_IOS);

		if (config.TryGetValue<string> ("URL_Market_Amazon", out strValue)) {
			BuildSettings.instance.URL_Market_Amazon = strValue;
		}
		LogManager.D ("URL_Market_Amazon : " + BuildSettings.instance.URL_Market_Amazon);


		// Exam時探す.			
		bool isDuringExam = false;
		if (config.TryGetValue<bool> ("IsDuringExam", out isDuringExam)) {
			BuildSettings.instance.IsDuringExam = isDuringExam;
		}
		LogManager.D ("IsDuringExam : " + BuildSettings.instance.IsDuringExam);

		// The out variable is reused here. IsDuringExam has already been copied, so only
		// isGetBoomer is affected.
		if (config.TryGetValue<bool> ("isGetBoomer", out isDuringExam)) {
			BuildSettings.instance.isGetBoomer = isDuringExam;
		}
		LogManager.D ("isGetBoomer : " + BuildSettings.instance.isGetBoomer);

		// Exam時, Random Box (ios)
		bool enableRandomBoxForIOS = false;
		if (config.TryGetValue<bool> ("EnableRandomBoxForIOS", out enableRandomBoxForIOS)) {
			BuildSettings.instance.EnableRandomBoxForIOS = enableRandomBoxForIOS;
		}
		LogManager.D ("EnableRandomBoxForIOS : " + BuildSettings.instance.EnableRandomBoxForIOS);


		// Exam時, Random Box (Android)
		bool enableRandomBoxForAndroid = false;
		if (config.TryGetValue<bool> ("EnableRandomBoxForAndroid", out enableRandomBoxForAndroid)) {
			BuildSettings.instance.EnableRandomBoxForAndroid = enableRandomBoxForAndroid;
		}
		LogManager.D ("EnableRandomBoxForAndroid : " + BuildSettings.instance.EnableRandomBoxForAndroid);

		// Exam時, Random Box (Facebook)
		bool enableRandomBoxForFacebook = false;
		if (config.TryGetValue<bool> ("EnableRandomBoxForFacebook", out enableRandomBoxForFacebook)) {
			BuildSettings.instance.EnableRandomBoxForFacebook = enableRandomBoxForFacebook;
		}
		LogManager.D ("EnableRandomBoxForFacebook : " + BuildSettings.instance.EnableRandomBoxForFacebook);

		// 광고 순서.
		List<object> advertisingOrder = null;
		keyName = "AdvertisingOrder_Android";
		if (BuildSettings.platformTypeID == EnumPlatformType.IOS) {
			keyName = "AdvertisingOrder_iOS";
		}
		LogManager.D ("keyName : " + keyName);
		// Each element is converted with ToString into a string array. When the key is absent, the
		// existing array is kept, and the lines that follow read its Length.
		if (config.TryGetValue<List<object>>(keyName, out advertisingOrder)) {
			List<string> list = new List<string> ();
			foreach (var ad in advertisingOrder) {
				LogManager.D("ad : " + ad.ToString ());
				list.Add (ad.ToString ());
			}
			BuildSettings.instance.AdvertisingOrder = list.ToArray ();
		}
		LogManager.D ("AdvertisingOrder : " + BuildSettings.instance.AdvertisingOrder.Length);

		foreach (var ad in BuildSettings.instance.AdvertisingOrder) {
			LogManager.D("AdvertisingOrder ad : " + ad);
		}
	}

	/// <summary>
	/// Each code-list load follows this pattern: the callback casts obj to the list type without
	/// checking returnCode, stores it in LocalDataService and sets a flag. The loop waits on that
	/// flag in case the callback arrives after the service coroutine ends.
	/// </summary>
	IEnumerator InitializeTimeBonusList()
	{
		bool receiveCallBack = false;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			List<BonusEntity> timeBonusList = (List<BonusEntity>)obj;
			LocalDataService.GetInstance().SetTimeBonusList(timeBonusList);
	
			receiveCallBack = true;
		});
		
		yield return StartCoroutine(CommonService.instance.GetCodeBonusList(callback));
		
		while(false == receiveCallBack) {
			yield return null;
		}
	}

	IEnumerator InitializePaymentList()
	{
		bool receiveCallBack = false;
		
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			List<PaymentTypeEntity> paymentTypeList = (List<PaymentTypeEntity>)obj;
			LocalDataService.GetInstance().SetPaymentTypeList(paymentTypeList);

			receiveCallBack = true;
		});
		
		// The payment types are requested for the current platformTypeID.
		yield return StartCoroutine(CommonService.instance.GetCodePaymentTypeList(BuildSettings.platformTypeID, callback));
		
		while(false == receiveCallBack) {
			yield return null;
		}
	}

	IEnumerator InitializeBetCoinsList()
	{
		bool receiveCallBack = false;
		
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			List<CodeBetCoinModel> betCoinsList = (List<CodeBetCoinModel>)obj;
			LocalDataService.GetInstance().SetBetCoinModelList(betCoinsList);

			receiveCallBack = true;
		});
		
		yield return StartCoroutine(CommonService.instance.GetCodeBetCoinList(callback));
		
		while(false == receiveCallBack) {
			yield return null;
		}
	}

	/// <summary>
	/// Level data must be loaded before CurrentLevelEntity, AddExp or InitLocalDB_Data_Level can
	/// look up levels.
	/// </summary>
	IEnumerator InitializeLevelList()
	{
		LogManager.D ("InitializeLevelList");
		bool receiveCallBack = false;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			LogManager.D ("InitializeLevelList, callback");
			List<CodeLevelModel> levelList = (List<CodeLevelModel>)obj;
			LocalDataService.GetInstance().SetLevelModelList(levelList);

			receiveCallBack = true;
		});
		
		yield return StartCoroutine(CommonService.instance.GetCodeLevelList(callback));
		
		while(false == receiveCallBack) {
			yield return null;
		}
	}

	/// <summary>
	/// Starts the fetch without waiting for it. characterList keeps its previous value until the
	/// callback assigns the new list.
	/// </summary>
	public void InitCharacterList()
	{
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			characterList = (List<UserCharacterModel>)obj;
			LogManager.D("InitCharacterList, characterList : " + characterList.Count);
		});

		StartCoroutine(UserService.instance.GetCharacterList(callback));
	}

	#endregion

	#endregion

	/// <summary>
	/// Reads level and exp directly from the Parse user, using 1 and 0 when there is none, and
	/// derives the level from exp. If the stored level is positive and differs, the model is
	/// corrected and saved. For example, stored level 3 with exp that maps to level 5 gives model
	/// level 5. A stored level of 0 skips the correction.
	/// </summary>
	private void InitLocalDB_Data_Level()
	{
		int level = ParseUser.CurrentUser == null ? 1 : ParseHelper.GetInteger (ParseUser.CurrentUser, "level");
		long exp = ParseUser.CurrentUser == null ? 0 : ParseHelper.GetLong (ParseUser.CurrentUser, "exp");
		LevelEntity currentLevelEntity = LocalDataService.GetInstance().GetCurrentLevelInfo(exp);
		if (level > 0 && currentLevelEntity.ID != level) {
			this.UserModel.level = currentLevelEntity.ID;
			SaveUserInfo ();
		}
	}

	/// <summary>
	/// Creates a model if none exists and binds it to the current Parse user before any of the
	/// comparisons below read it. A changed device token or type refreshes the token, type, version
	/// and language; a changed app version alone refreshes the version and language. Either change
	/// saves. Level correction and the character list fetch come last.
	/// </summary>
	private void SetUserInfoAndLobby()
	{
		if (this.UserModel == null) {
			this.UserModel = new UserModel();
		}
		instance.UserModel.SetParseUser(ParseUser.CurrentUser);

		if (instance.UserModel.deviceToken != DeviceUtils.GetDeviceToken () ||
			instance.UserModel.deviceType != DeviceUtils.CurrentDeviceType ()) {

			instance.UserModel.deviceToken = DeviceUtils.GetDeviceToken ();
			instance.UserModel.deviceType = DeviceUtils.CurrentDeviceType ();
			instance.UserModel.appVersion = Application.version;
			instance.UserModel.language = DeviceUtils.GetSystemLanguage ();

			instance.SaveUserInfo ();
		} else if (instance.UserModel.appVersion != Application.version) {
			instance.UserModel.appVersion = Application.version;
			instance.UserModel.language = DeviceUtils.GetSystemLanguage ();
			
			instance.SaveUserInfo ();
		}

		InitLocalDB_Data_Level ();

		InitCharacterList ();
	}
}
