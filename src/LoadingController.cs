/*
 * Drives each scene change through one persistent loading screen. GO fades to black, waits for a
 * stage slot to settle, destroys the current root objects, runs the platform process's preprocess,
 * loads the target scene additively, waits on every LoadingInitializer and runs postprocess. The
 * loading bar is split across these phases: 0.5 after preprocess, 0.5 to 0.8 while loading, and
 * 0.8 to 1.0 as initializers finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class LoadingController : MonoBehaviour {

	public static LoadingController instance;

	private ILoadingProcess loadingProcess;
	private EnumSceneType currentSceneType;
	private EnumSceneType moveSceneType;

	public LoadingController(){}

	/// <summary>
	/// Only the first instance becomes the singleton and is kept across loads, but the service,
	/// loading-process and device steps below run on every instance.
	/// </summary>
	public void Awake() {

		if( instance == null ) {

			instance = this;

			DontDestroyOnLoad( this );
			DontDestroyOnLoad( gameObject );
		}

		if( !GetComponent<CommonService>() ) {
			gameObject.AddComponent<CommonService>();
		}

		// Facebook builds use FacebookLoadingProcess and every other platform uses
		// AndroidLoadingProcess; an existing component is reused before a new one is added.
		if( BuildSettings.platformTypeID == EnumPlatformType.Facebook ) {
			
			loadingProcess = GetComponent<FacebookLoadingProcess>();
			if( loadingProcess == null ) {
				loadingProcess = gameObject.AddComponent<FacebookLoadingProcess>();
			}
			
		}
		else {
			
			loadingProcess = GetComponent<AndroidLoadingProcess>();
			if( loadingProcess == null ) {
				loadingProcess = gameObject.AddComponent<AndroidLoadingProcess>();
			}

		}

		DeviceUtils.NonSleep();

		// The language is read here only for the debug log.
		string systemLanguage = DeviceUtils.GetSystemLanguage();

		if( LogManager.EnableDebugLog ) {
			LogManager.D(this, "GetSystemLanguage : " + systemLanguage);
		}
	}

	public IEnumerator Start() {

		// Starting in the Loading scene is the boot path, so it moves from no scene to the lobby.
		if( Application.loadedLevelName == "Loading" ) {
			yield return StartCoroutine(GO(EnumSceneType.NONE, EnumSceneType.LOBBY));
		}
	}

	public void SimpleGO(EnumSceneType currentSceneType, EnumSceneType moveSceneType) {

		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject.
		gameObject.SetActive(true);

		StartCoroutine(GO(currentSceneType, moveSceneType));
	}

	public IEnumerator GO(EnumSceneType currentSceneType, EnumSceneType moveSceneType) {

		if( LogManager.EnableDebugLog ) {

			LogManager.D("=================================================");
			LogManager.D("LOADING SCENE");
			LogManager.D("CURRENT SCENE NAME : " + currentSceneType.ToString());
			LogManager.D("MOVE SCENE NAME : " + moveSceneType.ToString());
			LogManager.D("=================================================");

		}

		// Stored before any yield so the properties and the loading process see the new scene pair
		// while loading runs.
		this.currentSceneType = currentSceneType;
		this.moveSceneType = moveSceneType;
		
		LoadingView.instance.Initialize();

		gameObject.SetActive(true);

		// Skips the fade when the screen is already black.
		if( !ScreenFader.instance.GetCurrentState() ) {
			yield return StartCoroutine(ScreenFader.instance.FadeIn());
		}

		// When leaving a stage, waits frame by frame until its slot reaches SlotState.NONE before
		// the scene is torn down.
		if( SceneTypeHelper.IsStageScene(this.currentSceneType) ) {

			while( SlotController.instance.CurrentSlotState != SlotState.NONE ) {
				yield return null;
			}
		}

		/*
		 *  코루틴을 실행시켜줄 LoadingController 를 종료하지 않고
		 *  이전 프리팹만을 삭제해준다.
		 */
		DestroyPreviousScene();

		yield return StartCoroutine(loadingProcess.Preprocess(this.currentSceneType, this.moveSceneType));

		StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.5f));

		System.GC.Collect();

		yield return StartCoroutine(LoadingScene());

		yield return StartCoroutine(CheckInitializer());

		yield return StartCoroutine(loadingProcess.Postprocess(this.currentSceneType, this.moveSceneType));

		DOTween
			.Init(true, false, LogBehaviour.ErrorsOnly)
			.SetCapacity(1000, 100);

		// Hiding the object ends the loading screen; SimpleGO reactivates it for the next move.
		gameObject.SetActive(false);
		
		Application.targetFrameRate = 60;
	}

	private IEnumerator LoadingScene() {

		// Scene types outside the switch, such as NONE, give a null name.
		string sceneName = GetSceneName(moveSceneType);

		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync(sceneName);
		
		// Maps load progress into the 0.5 to 0.8 band of the bar; for example, progress 0.5 gives
		// 0.5 + 0.15 = 0.65.
		while( !asyncOperation.isDone ) {

			if( asyncOperation.progress == 1f ) {
				yield return StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.8f));
			}
			else {
				yield return StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.5f + (asyncOperation.progress * 0.3f)));
			}
		}
		
		yield return StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.8f));
	}

	private string GetSceneName(EnumSceneType enumSceneType) {

		switch( enumSceneType ) {

		case EnumSceneType.LOGIN : 
			return BuildSettings.instance.SCENE_NAME_LOGIN;

		case EnumSceneType.LOBBY : 
			return BuildSettings.instance.SCENE_NAME_LOBBY;

		case EnumSceneType.STAGE_01 : 
			return BuildSettings.instance.SCENE_NAME_STAGE_01;
		case EnumSceneType.STAGE_02 : 
			return BuildSettings.instance.SCENE_NAME_STAGE_02;
		case EnumSceneType.STAGE_03 : 
			return BuildSettings.instance.SCENE_NAME_STAGE_03;

		}

		return null;
	}

	private void DestroyPreviousScene() {

		List<GameObject> rootGameObjectList = GameObjectUtils.GetAllRootGameObject();

		if( rootGameObjectList != null ) {

			foreach( var rootGameObject in rootGameObjectList ) {

				Destroy(rootGameObject);
			}
		}
	}

	private IEnumerator CheckInitializer() {

		// Scans every active GameObject, including those of the scene just loaded, and gathers all
		// their LoadingInitializer components.
		GameObject[] allGameObject = FindObjectsOfType<GameObject>();
		List<LoadingInitializer> loadingInitializerList = new List<LoadingInitializer>();
		foreach( var obj in allGameObject ) {

			LoadingInitializer[] loadingList = obj.GetComponents<LoadingInitializer>();
			if( loadingList != null && loadingList.Length > 0 ) {

				foreach( LoadingInitializer initializer in loadingList ) {
					loadingInitializerList.Add(initializer);
				}
			}
		}

		if( LogManager.EnableDebugLog ) {
			LogManager.D("Initializer Count : " + loadingInitializerList.Count);
		}

		int completedInitializedCount = 0;

		// Initializers are awaited one at a time in the order found; with none, the loop is
		// skipped and the bar goes straight to 1.
		foreach( LoadingInitializer initializer in loadingInitializerList ) {

			if( LogManager.EnableDebugLog ) {
				LogManager.D(this, "Initializing : " + initializer.ToString());
			}
			
			while( !initializer.Initialized() ) {
				yield return null;
			}

			completedInitializedCount++;

			if( LogManager.EnableDebugLog ) {
				LogManager.D(this, "Completed Initializer : " + initializer.ToString());
				LogManager.D(this,"Initializer Completed Count : " + completedInitializedCount);
			}

			// Fills the 0.8 to 1.0 band in proportion; with four initializers, the first
			// completion gives 0.25 × 0.2 = 0.05, so the bar shows 0.85, and the last gives
			// exactly 0.2.
			float progressValue = 0f;
			if( completedInitializedCount == loadingInitializerList.Count ) {
				progressValue = 0.2f;
			}
			else {
				progressValue = ((float) completedInitializedCount / loadingInitializerList.Count) * 0.2f;
			}

			yield return StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.8f + progressValue));
		}

		yield return StartCoroutine(LoadingView.instance.SetLoadingBarValue(1f));
	}

	/// <summary>
	/// GO overwrites both values at its start, so setting them only matters between moves.
	/// </summary>
	public EnumSceneType CurrentSceneType {

		get {
			return currentSceneType;
		}

		set {
			currentSceneType = value;
		}
	}

	public EnumSceneType MoveSceneType {

		get {
			return moveSceneType;
		}

		set {
			moveSceneType = value;
		}
	}
}
