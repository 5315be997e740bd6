/*
 * Keeps one instance alive across scene loads. That instance forwards received Parse push
 * notifications to an Android helper class and logs their payload. It also freezes game time while
 * the application is paused.
 */
using UnityEngine;
using Parse;

public class ParsePushService : MonoBehaviour {

	public static ParsePushService instance;

	bool paused;
	bool isPaused;
	// Use this for initialization
	void Awake () {
		if(instance==null){
			instance = this;

			DontDestroyOnLoad (this);
			DontDestroyOnLoad (this.gameObject);
		}
		// Only the surviving instance handles the static event, so a notification is handled once.
		if (instance != this) return;
			
		ParsePush.ParsePushNotificationReceived += (object sender, ParsePushNotificationEventArgs args) => {
			
			// Passes the current Android activity and the raw payload string to the Java helper's
			// static handler, then logs each payload key.
			AndroidJavaClass cls_parsePushUnityHelper = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
			AndroidJavaClass cls_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj_activity = cls_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			//Call static function
			cls_parsePushUnityHelper.CallStatic("handleParsePushNotificationReceived",obj_activity,args.StringPayload);
			
			foreach (string key in args.Payload.Keys) {
				LogManager.D("Payload: " + key + ": " + args.Payload[key]);
			}
		};
	}


	// Update is called once per frame
	public void Update () {
		// After a pause, sets the time scale to zero again on the first frame that still sees the
		// pause, then clears the flag so later frames skip this.
		if(!isPaused) return;
		
		if(paused){
			Time.timeScale = 0;
			isPaused = false;
		}
	}
	
	public void OnApplicationPause(bool paused){
		
		LogManager.I(this, "OnApplicaitonPause : " + paused);
		this.paused = paused;
		if(paused){
			LogManager.I(this, "timeScale : 0.0");
			isPaused = true;
			Time.timeScale = 0;
		}else{
			LogManager.I(this, "timeScale : 1.0");
			isPaused = false;
			Time.timeScale = 1;

		}

		
	}
}
