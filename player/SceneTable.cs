// The scene table: the root objects and components of each scene, with the inspector values that the game's
// logic depends on; the other inspector references get blank placeholders. Who lives where follows the scripts:
// Loading holds what lives through every scene change (BuildSettings' IMMUTABLE_OBJECT_NAME_LIST).
using Parse;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
	public static class SceneTable
	{
		/// <summary>The build's debug level, with its debug mode on; null leaves the debug mode off.</summary>
		public static LogManager.DEBUG_LEVEL? debugLevel;

		/// <summary>A new start of the game: the world and the server's memory are dropped, the table is
		/// registered and the first scene loads on the next frame.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			ParseServer.Restart();
			Engine.RegisterScene("Loading", Loading);
			Engine.RegisterScene("Login", Login);
			Engine.RegisterScene("Lobby", LobbyScene.Lobby);
			Engine.RegisterScene("Stage_01", () => StageScenes.Stage(1));
			Engine.RegisterScene("Stage_02", () => StageScenes.Stage(2));
			Engine.RegisterScene("Stage_03", () => StageScenes.Stage(3));
			Engine.RegisterScene("Simulator", StageScenes.Simulator);
			Application.LoadLevel(scene);
		}

		static void Loading()
		{
			Settings();
			new GameObject("LoadingController").AddComponent<LoadingController>();
			new GameObject("UserController").AddComponent<UserController>();
			new GameObject("FacebookLoginController").AddComponent<FacebookLoginController>();

			GameObject push = new GameObject("ParsePushService");
			push.AddComponent<ParsePushService>();
			push.AddComponent<ZFParseInitializeBehaviour>();

			Progress();

			ScreenFader fader = Child(new GameObject("ScreenFader"), "Fader").AddComponent<ScreenFader>();
			fader.blackImage = fader.gameObject.AddComponent<Image>();

			GameObject immutable = new GameObject("ImmutableObject");
			immutable.AddComponent<ImmutableObject>();

			LoadingView loadingView = Child(immutable, "LoadingView").AddComponent<LoadingView>();
			loadingView.loadingLayer = Child(loadingView.gameObject, "LoadingLayer", false);
			loadingView.loadingBar = Child(loadingView.loadingLayer, "LoadingBar").AddComponent<Image>();
			loadingView.loadingImages = new GameObject[6];
			for(int i = 1; i < loadingView.loadingImages.Length; i++)
			{
				loadingView.loadingImages[i] = Child(loadingView.loadingLayer, ((EnumLoadingSceneType)i).ToString(), false);
			}

			AlertUtils alert = Child(immutable, "AlertUtils").AddComponent<AlertUtils>();
			alert.popup = Child(alert.gameObject, "AlertPopup", false);
			alert.txtMessage = Text(alert.popup, "AlertMessage");
			alert.btnYes = Button(alert.popup, "AlertYes", alert.OnClickYes).gameObject;
			alert.btnCancel = Button(alert.popup, "AlertCancel", alert.OnClickCancel).gameObject;

			Child(immutable, "AdsInitializer").AddComponent<AdsInitializer>();
			// The price digits 0-9, then the point.
			Child(immutable, "CharacterView").AddComponent<CharacterView>().priceSpriteArr = new Sprite[11];

			Engine.FillPlaceholders(immutable);
		}

		static void Login()
		{
			LoginController login = new GameObject("Login").AddComponent<LoginController>();
			Button(login.gameObject, "LoginFacebookButton", login.OnClickLogin);
		}

		/// <summary>The build settings, with the debug mode and level of the player's --debug option.</summary>
		internal static void Settings()
		{
			BuildSettings settings = new GameObject("BuildSettings").AddComponent<BuildSettings>();
			settings.DebugMode = debugLevel != null;
			settings.DebugLevel = debugLevel ?? settings.DebugLevel;
		}

		/// <summary>The root "ProgressUtils" with the progress layer of the services' requests.</summary>
		internal static void Progress()
		{
			ProgressUtils progress = Child(new GameObject("ProgressUtils"), "Progress").AddComponent<ProgressUtils>();
			progress.background = Child(progress.gameObject, "ProgressBackground", false);
			progress.progress = Child(progress.gameObject, "ProgressIndicator", false);
		}

		/// <summary>A child object of the parent, active or not.</summary>
		internal static GameObject Child(GameObject parent, string name, bool active = true)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			child.SetActive(active);
			return child;
		}

		/// <summary>A button that calls the handler when clicked; a null name puts it on the parent itself.</summary>
		internal static Button Button(GameObject parent, string name, UnityAction onClick)
		{
			Button button = (name == null ? parent : Child(parent, name)).AddComponent<Button>();
			button.onClick.AddListener(onClick);
			return button;
		}

		internal static Text Text(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Text>();
		}
	}
}
