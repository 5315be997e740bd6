/*
 * Checks the network, then either saves user data when leaving a stage for the lobby or shows the
 * loading image and fades out. On the first run, it repeats the Facebook login until it succeeds.
 * The fields live on the instance, so login runs once per instance unless a move to the login
 * scene clears tryFirstLogin. CallFacebookLogin turns the success and failure delegates into flags
 * that the loops poll.
 */
using UnityEngine;
using System.Collections;

public class FacebookLoadingProcess : AbstractLoadingProcess {
    private bool tryFirstLogin = false;
    private bool getFacebookLoginResult = false;
    private bool loginSuccess = false;

    public override IEnumerator Preprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType) {
        yield return StartCoroutine(CheckInternetConnection());
        StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.1f));

        if (SceneTypeHelper.IsStageScene(currentSceneType) && moveSceneType == EnumSceneType.LOBBY) {
            // 현재 장면이 게임 스테이지 장면 & 이동할 장면이 로비면 유저 정보를 DB에 저장한다.
            ProgressUtils.instance.Show(PROGRESS_NAME);
            yield return StartCoroutine(SaveUserInformation());
        } else {
            LoadingView.instance.ShowStageLoadingImage(SceneTypeHelper.GetLoadingSceneType(moveSceneType));
            yield return StartCoroutine(ScreenFader.instance.FadeOut());
            // Clearing the flag makes the login loop below run again within this same call.
            if (moveSceneType == EnumSceneType.LOGIN) {
                tryFirstLogin = false;
            }
        }

        if(! tryFirstLogin) {
            loginSuccess = false;
            // Facebook Login Error 발생시 다시 시작 할 수 있도록 Loop 처리함.
            while(! loginSuccess) {
                getFacebookLoginResult = false;
                yield return StartCoroutine(CallFacebookLogin());
            }
            // After a successful login, a pending redirect to LOGIN is switched back to LOBBY.
            if (LoadingController.instance.MoveSceneType == EnumSceneType.LOGIN) {
                LoadingController.instance.MoveSceneType = EnumSceneType.LOBBY;
            }
            // 처음 로그인 완료 했으면
            tryFirstLogin = true;
        }
    }

    private IEnumerator CallFacebookLogin() {
        yield return StartCoroutine(FacebookLoginController.instance.LoginFacebook(
            delegate {
                ProgressUtils.instance.Hide(PROGRESS_NAME);
                getFacebookLoginResult = true;
                loginSuccess = true;
            },
            delegate {
                ProgressUtils.instance.Hide(PROGRESS_NAME);
                getFacebookLoginResult = true;
                loginSuccess = false;
            }
        ));

        // Covers a delegate that fires after LoginFacebook's coroutine ends. A failure makes the
        // caller retry at once, with no delay.
        while (!getFacebookLoginResult) {
            yield return null;
        }
    }
}
