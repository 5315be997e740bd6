using UnityEngine;

/// <summary>
/// The Login scene: its button signs the player in with Facebook, then the lobby loads.
/// </summary>
public class LoginController : MonoBehaviour
{
	public void OnClickLogin()
	{
		StartCoroutine(FacebookLoginController.instance.LoginFacebook(
			delegate {
				LoadingController.instance.SimpleGO(EnumSceneType.LOGIN, EnumSceneType.LOBBY);
			},
			delegate {
				LogManager.E("Facebook login failed.");
			}
		));
	}
}
