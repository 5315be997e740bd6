using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using Parse;

public class AndroidLoadingProcess : AbstractLoadingProcess {
    /// <summary>
    /// Instance flags, so the version check and first login run only once for the lifetime of this
    /// component.
    /// </summary>
    private bool checkAppVersion = false;
    private bool tryFirstLogin = false;

	public AndroidLoadingProcess() {}

    public override IEnumerator Preprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType) {
        yield return StartCoroutine(CheckInternetConnection());
        // Not awaited; the bar animates while the next steps run.
        StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.1f));

        if (SceneTypeHelper.IsStageScene(currentSceneType) && moveSceneType == EnumSceneType.LOBBY) {
            // 현재 장면이 게임 스테이지 장면 & 이동할 장면이 로비면 유저 정보를 DB에 저장한다.
            ProgressUtils.instance.Show(PROGRESS_NAME);
            yield return StartCoroutine(SaveUserInformation());
        } else if (currentSceneType == EnumSceneType.LOGIN && moveSceneType == EnumSceneType.LOBBY) {
			// 현재 장면이 로그인 장면 & 이동할 장면이 로비면 종로 로딩 이미지로 변경하고 Fade Out 한다.
            LoadingView.instance.ShowStageLoadingImage(EnumLoadingSceneType.LOGIN_LOADING);
            yield return StartCoroutine(ScreenFader.instance.FadeOut());
        } else {
            LoadingView.instance.ShowStageLoadingImage(SceneTypeHelper.GetLoadingSceneType(moveSceneType));
            yield return StartCoroutine(ScreenFader.instance.FadeOut());
        }

        // 어플 버전 체크를 한번 하고 true로 바꿔서 다시 체크하지 못하도록 한다.
        if(! checkAppVersion) {
            yield return StartCoroutine(CheckAppVersion());
            StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.2f));
            checkAppVersion = true;
        }

        if(! tryFirstLogin) {
            // Set before the login steps so a re-entry during the login cannot start a second
            // login.
            tryFirstLogin = true;

            // 광고 Initializer
            yield return StartCoroutine(InitializeAdvertise());

            // ParseUser.EnableRevocableSessionAsync를 호출하지 않으면 자동 로그인시 Exception 발생한다.
            Task t = null;
            // A throw here is only logged and loading continues without waiting on the task.
            try {
                LogManager.D("ParseUser.EnableRevocableSessionAsync");
                t = ParseUser.EnableRevocableSessionAsync();
            } catch (System.Exception e) {
                LogManager.D("EnableRevocableSessionAsync, e : " + e.ToString());
            }

            if(t != null) {
                // The task is polled each frame because a coroutine cannot await it.
                while (!t.IsCompleted) {
                    yield return null;
                }
            }

            // Unity에서 UserController.TryLogin()은 한번만 실행하도록 하는게 좋은거 같다.
            // tryLogin 코루틴의 경우만 뜬금없이 실행되는 현상이 발생해서 적용함.
            yield return StartCoroutine(UserController.instance.TryLogin());
            StartCoroutine(LoadingView.instance.SetLoadingBarValue(0.3f));
        }

        // 로그인 유저가 없으면 다음 장면을 로그인으로 한다.
        if(! UserController.instance.CheckLoginUser()) {
            LoadingController.instance.MoveSceneType = EnumSceneType.LOGIN;
        }
    }
}
