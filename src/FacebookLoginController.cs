using UnityEngine;
using System.Collections;

public class FacebookLoginController : MonoBehaviour
{
	public static FacebookLoginController instance;

	bool initializedFacebook;	//페이스북이 초기화 되었는지 check

	System.Action succeedLoginCallback;	//페이스북 로그인에 성공했을 시 호출할 함수
	System.Action failedLoginCallback;	//페이스북 로그인에 실패했을 시 호출할 함수

	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);

			StartCoroutine (instance.InitializeFacebookSDK ());
		}
	}

	#region PUBLIC MEMBER
	//페이스북 sdk 초기화 시작
	public IEnumerator InitializeFacebookSDK()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(InitializedFacebookSDK, OnHideUnity, null);
		}

		while (!this.initializedFacebook)
		{
			yield return null;
		}
	}

	//페이스북 로그인 시작
	public IEnumerator LoginFacebook(System.Action succeedLoginCallback=null, System.Action failedLoginCallback=null)
	{
		//db상의 로그인 처리가 되었을 시 호출할 함수 설정
		this.succeedLoginCallback = succeedLoginCallback;
		//페이스북상의 로그인 처리가 실패했을 시 호출할 함수 설정
		this.failedLoginCallback = failedLoginCallback;
		
		if (FB.IsInitialized)
		{
			TryFacebookLogin();
		}
		else
		{
			yield return StartCoroutine(InitializeFacebookSDK());
			yield return StartCoroutine(LoginFacebook(succeedLoginCallback, failedLoginCallback));
		}
	}
	#endregion
	
	#region PRIVATE MEMBER
	//페이스북 sdk 초기화
	void InitializedFacebookSDK()
	{
		LogManager.D (this, "Initialized Facebook");

		FB.ActivateApp();
		this.initializedFacebook = true;
	}

	void TryFacebookLogin()
	{
		LogManager.D(this, "Facebook SetInit");
		if (FB.IsLoggedIn)
		{
			LogManager.D(this, "Already logged in");
			OnLoggedIn();
		}
		else
		{
			FB.Login("email,publish_actions", LoginCallback);
		}
	}

	void OnHideUnity(bool isGameShown)
	{
		LogManager.D(this, "OnHideUnity");
		
		if(!isGameShown){
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	//로그인에 대한 callback
	void LoginCallback(FBResult result) {
		LogManager.D(this, "LoginCallback");
		LogManager.D(this, "LoginCallback, result.Text : " + result.Text);

		// 페이스북에 로그인이 되었는지 체크
		if (FB.IsLoggedIn)
		{
			// 성공한 경우
			OnLoggedIn();
		}
		else
		{
			// 실패한 경우
			if(this.failedLoginCallback != null)
				this.failedLoginCallback();
		}
	}
	
	// OnLogin call back
	void OnLoggedIn()
	{
		LogManager.D (this, "Logged in. ID: " + FB.UserId);
		LogManager.D (this, "Logged in. AppId: " + FB.AppId);

		//request facebook info.
		FB.API("/me?fields=name,email", Facebook.HttpMethod.GET, FBAPICallback);
	}

	private void FBAPICallback(FBResult result)
	{
		//오류가 있는 경우
		if (result.Error != null)
		{
			//실패했을 경우 실패에 대한 callback 호출
			if(this.failedLoginCallback != null)
				this.failedLoginCallback();
			
			return;
		}
		//체크
		if (FB.IsLoggedIn == false)
		{
			//실패했을 경우 실패에 대한 callback 호출
			if(this.failedLoginCallback != null)
				this.failedLoginCallback();
			
			return;
		}

		LogManager.D (this, "FB.UserId : " + FB.UserId);
		LogManager.D (this, "result.Text : " + result.Text);

		System.Collections.IDictionary dict = Facebook.MiniJSON.Json.Deserialize (result.Text) as System.Collections.IDictionary;

		string name = string.Empty;
		string email = string.Empty;

		if(dict != null && dict.Contains("name"))
		{
			name = dict["name"].ToString();
		}
		if(dict != null && dict.Contains("email"))
		{
			email = dict["email"].ToString();
		}
		LogManager.D (this, "your nickName is: " + name);
		
		//회원 등록에 대한 처리를 진행 한다.
		StartCoroutine(UserController.instance.RegistUser(FB.UserId, name, email, EnumUserType.Facebook, succeedLoginCallback));
	}
	#endregion
}
