/*
 * Provides the shared coroutine steps for scene-loading processes. Subclasses implement
 * Preprocess, and Postprocess fades the screen back. The protected helpers check connectivity and
 * the app version, save user data and start ads. Each helper blocks by yielding every frame until
 * an alert callback or outside state sets a local flag, so callers must yield on it through
 * StartCoroutine. Every alert goes through the single AlertUtils.instance: set its callback, then
 * its buttons, then Show.
 */
using UnityEngine;
using System.Collections;

public abstract class AbstractLoadingProcess : MonoBehaviour, ILoadingProcess {
    protected const string PROGRESS_NAME = "LOADING_PROCESS";

    public abstract IEnumerator Preprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType);
    public virtual IEnumerator Postprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType) {
        if (SceneTypeHelper.IsStageScene(currentSceneType) && moveSceneType == EnumSceneType.LOBBY) {
            // 유저 정보를 다 저장하면 현재 장면이 게임 스테이지 장면, 이동할 장면이 로비면 Progress UI를 숨기고 Fade Out을한다.
            ProgressUtils.instance.Hide(PROGRESS_NAME);
            yield return StartCoroutine(ScreenFader.instance.FadeOut());
        } else {
            // For any move other than stage-to-lobby, the loading view is reset between a fade in
            // and a fade out.
            yield return StartCoroutine(ScreenFader.instance.FadeIn());
            LoadingView.instance.Reset();
            yield return StartCoroutine(ScreenFader.instance.FadeOut());
        }
    }

    /// <summary>
    /// The alert is shown only when the network is unavailable. The wait below ends once the
    /// network is found or the player answers. YES waits 5 seconds and calls this coroutine again,
    /// so repeated failures nest checks until one succeeds. Any other answer returns with no
    /// connection.
    /// </summary>
    protected IEnumerator CheckInternetConnection() {
        bool doAnswer = false;
        bool avaibleNetwork = false;
        bool retry = false;

        yield return StartCoroutine(DeviceUtils.CheckInternetConnection((isAvaibleNetwork) => {
            avaibleNetwork = isAvaibleNetwork;
            if (! isAvaibleNetwork) {
                AlertUtils a = AlertUtils.instance;
                a.SetOnClickCallback(AlertType.NetworkError, Messages.MSG_UNAVAILBLE_NETWORK, delegate(int index, object obj) {
                    LogManager.D("AlertUtils callback index : " + index);
                    if (index == AlertUtils.YES) {
                        retry = true;
                    }
                    doAnswer = true;
                });
                a.SetButtonOnlyOne();
                a.Show();
            }
        }));

        // 인터넷에 연결 되었는지 확인되기 전까지 GameObject Update를 실행하지 못하도록 한다.
        // IEnumerator Update()에서 안쓰는 이유는 Unity가 IEnumerator Update()를 지원하지 않음.
        while (! avaibleNetwork && ! doAnswer) {
            yield return null;
        }

        if (retry) {
            yield return new WaitForSeconds(5);
            // 재시도를 누르면 인터넷을 다시 체크한다.
            yield return StartCoroutine(CheckInternetConnection());
        }
    }

    /// <summary>
    /// A non-OK return code or a null bean ends the wait at once. With a bean, an update alert
    /// appears, and requiredUpdate of 1 picks the required message and a single button. YES opens
    /// the store without setting doAnswer, so loading keeps waiting; only CANCEL lets it continue.
    /// </summary>
    protected IEnumerator CheckAppVersion() {
        bool doAnswer = false;
        CompleteCallback callback = new CompleteCallback();
        callback.SetParseCallback(delegate(int returnCode, object obj) {
            LogManager.D("CheckAppVersion, returnCode : " + returnCode);
            LogManager.D("CheckAppVersion, obj : " + (obj == null ? "null" : obj.ToString()));
            if (returnCode == CompleteCallback.OK && obj != null) {
                AppVersionBean bean = (AppVersionBean) obj;

                AlertUtils a = AlertUtils.instance;
                string updateMessage = Messages.MSG_UPDATE;
                if(bean.requiredUpdate == 1) {
                    updateMessage = Messages.MSG_UPDATE_REQUIRE;
                }
                a.SetOnClickCallback(AlertType.Exit, updateMessage, delegate(int index, object obj2) {
                    LogManager.D("AlertUtils callback index : " + index);
                    if(index == AlertUtils.YES) {
                        DeviceUtils.GoToMarket();
                    } else if(index == AlertUtils.CANCEL) {
                        doAnswer = true;
                    }
                });
                if(bean.requiredUpdate == 1) {
                    a.SetButtonOnlyOne();
                }
                a.Show();
            } else {
                doAnswer = true;
            }
        });
        yield return StartCoroutine(CommonService.instance.CheckAppVersion(callback));

        // App 버전 체크를 했으면
        while(! doAnswer) {
            yield return null;
        }
    }

    /// <summary>
    /// 서버에 UserInformation 정보를 저장한다.
    /// </summary>
    /// <returns>The user information.</returns>
    protected IEnumerator SaveUserInformation() {
        LogManager.D("Save User information in Loading Scene.");
        bool successSave = false;
        // 지정한 횟수만큼 시도해서 서버에 저장한다.
        for(int i = 0 ; i < BuildSettings.instance.COMMON_RETRY_COUNT; i++) {
            LogManager.D("Save User information in Loading Scene. Retry Count : " + i);
            Coroutine<int> coroutine = this.SCoroutine<int>(UserController.instance.SaveUserInfo(null));
            yield return coroutine.coroutine;
            // A save counts as failed only when reading coroutine.Value throws; any value read,
            // whatever its number, counts as success.
            try{
                LogManager.D(this, "Coroutine Return Value : " + coroutine.Value);
                successSave = true;
            } catch (System.Exception e) {
                // Exception이 발생했음으로 지정된 횟수만큼 실행해서 서버에 데이터 저장을 시도한다.
                LogManager.E(e.Message);
                successSave = false;
            }

            // 서버에 데이터 저장을 성공하면 Loop 중지
            if (successSave) {
                break;
            } else {
                // 서버에 데이터 저장에 실패했으므로 3초후에 재시도 한다.
                yield return new WaitForSeconds(3);

                // 지정한 횟수의 절반에 도달 했으면 네크워크 체크를 해본다.
                if(BuildSettings.instance.COMMON_RETRY_COUNT / 2 == i) {
                    yield return StartCoroutine(CheckInternetConnection());
                }
            }
        }

        // Every attempt failed: the player is told, and YES tries the saves again; the back key goes
        // on without them.
        if (! successSave) {
            bool doAnswer = false;
            bool retry = false;
            AlertUtils a = AlertUtils.instance;
            a.SetOnClickCallback(AlertType.NetworkError, Messages.MSG_UNAVAILBLE_NETWORK, delegate(int index, object obj) {
                retry = index == AlertUtils.YES;
                doAnswer = true;
            });
            a.SetButtonOnlyOne();
            a.Show();
            while (! doAnswer) {
                yield return null;
            }
            if (retry) {
                // The recursive call restarts the full retry loop, including its midway network
                // check.
                yield return StartCoroutine(SaveUserInformation());
            }
        }
    }

    /// <summary>
    /// Waits one frame at a time, with no limit, until AdsInitializer.instance exists. It then
    /// polls isInitialized every 0.1 seconds and gives up after about 150 polls, when the counter
    /// reaches 15. The counter adds up the requested delays, not the real elapsed time.
    /// </summary>
    protected IEnumerator InitializeAdvertise() {
        // AdsInitializer의 객체를 가져오기까지 대기
        while(AdsInitializer.instance == null) {
            LogManager.D("AdsInitializer.instance is null");
            yield return null;
        }
        AdsInitializer.instance.Initialize();

        float waitTime = 0f;
        while(! UnityEngine.Advertisements.Advertisement.isInitialized) {
            waitTime += 0.1f;
            if (waitTime >= 15f) {
                LogManager.D("AdsInitializer.instance wait : " + waitTime);
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
