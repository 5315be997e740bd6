/*
 * Runs the all-in bonus popup, which pays either the plain bonus or, after a finished ad, the
 * bonus times its video multiplier. ShowDataBinding stores the finish callback and binds the
 * AllInBonus entity before it activates the object, so the entity is set by the time OnEnable
 * wires the buttons and the static ad events. Both payment paths go through the CollectBonus
 * coroutine. On an OK reply it either opens the ad result popup, whose finish event comes back
 * here to close, or closes at once. OnDisable removes the same button listeners and events that
 * OnEnable adds, so each show starts with one set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupAllinController : MonoBehaviour, CompleteAdViewResult
{
    public Button btnClose;
    public Button btnCollectOnly;
    public Button btnWatchVideo;
    public Text txtFreeCoins;
    public Image imgMulti;
    public Image imgMultiShader;
    public Sprite[] imgNumArr;
    public PopupAdViewResultController popupAdViewResultController;
    public FBWatchingVideoView fBWatchingVideoView;

    private TimeBonusService timeBonusService;

    private Action onFinishPopup;

    private BonusEntity bonusEntity;

    public void ShowDataBinding(Action onFinishPopup) {
        this.onFinishPopup = onFinishPopup;

        SetDataBinding();

        this.gameObject.SetActive(true);
    }

    protected void SetDataBinding() {
        // Every later step reads bonusEntity, so the data service must return an entity here; the
        // second argument is passed through as given.
        bonusEntity = LocalDataService.GetInstance().GetBonusEntity(BonusType.AllInBonus, 1);
        LogManager.D(bonusEntity.ToString());

        LogManager.D("bonusEntity.BonusCoins : " + bonusEntity.BonusCoins);
        txtFreeCoins.text = bonusEntity.BonusCoins.ToString("N0");
        // VideoBonus is used directly as a sprite index, so it must lie within imgNumArr; a
        // multiplier of 3 shows imgNumArr[3] on both the image and its shader copy.
        imgMulti.sprite = imgNumArr[bonusEntity.VideoBonus];
        imgMultiShader.sprite = imgNumArr[bonusEntity.VideoBonus];
    }

    public void OnEnable() {
        if (popupAdViewResultController == null) {
            popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
        }

        if (fBWatchingVideoView == null) {
            fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
        }

        // Both buttons are re-enabled on each show, because the collect click disables them and
        // PlayAdvertise is handed both buttons.
        btnCollectOnly.interactable = true;
        btnWatchVideo.interactable = true;

        _initAddListener();
    }

    public void OnDisable() {
        _removeAddListener();
    }

    protected void _initAddListener() {

        try {
            LogManager.D("PopupAdViewResultController, _initAddListener 1");

            // The singleton comes first and a component on this GameObject is the fallback; if
            // both are null the field stays null.
            if (timeBonusService == null) {
                timeBonusService = TimeBonusService.instance;
            }
            if (timeBonusService == null) {
                timeBonusService = this.gameObject.GetComponent<TimeBonusService>();
            }

            // These events and AdsManager's are static, so they must be removed in OnDisable, or a
            // hidden popup would keep collecting and closing on later ads.
            PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
            PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;

            AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;

            AdsManager.instance.InitListener();

            // Both buttons are disabled before the coroutine starts, so a second tap cannot send a
            // second payment while the first reply is pending.
            btnCollectOnly.onClick.AddListener(() => {
                btnCollectOnly.interactable = false;
                btnWatchVideo.interactable = false;

                StartCoroutine(CollectBonus(false, string.Empty));
            });

            btnWatchVideo.onClick.AddListener(() => {
                AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { btnCollectOnly, btnWatchVideo }, BonusType.AllInBonus);
            });

            // Closing pays nothing; it only runs the finish callback and hides the popup.
            btnClose.onClick.AddListener(() => {
                if(onFinishPopup != null) {
                    onFinishPopup();
                }
                this.gameObject.SetActive(false);
            });

        }
        catch (Exception e) {
            LogManager.D(e.ToString());
        }
    }

    protected void _removeAddListener() {
        try {
            btnCollectOnly.onClick.RemoveAllListeners();
            btnWatchVideo.onClick.RemoveAllListeners();
            btnClose.onClick.RemoveAllListeners();

            PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
            PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;

            AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;

            AdsManager.instance.UnInitListener();
        }
        catch (Exception e) {
            LogManager.D(e.ToString());
        }
    }

    /* =================================
     * Event Handler
     * =================================
     */

    /* ====================================
     * 광고 시청 결과
     * ====================================
     */
    private void OnFinishedAdvertiseViewResult(string adViewType) {
        LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
        StartCoroutine(CollectBonus(true, adViewType));
    }


    /* =================
     * Do Payment
     * =================
     */
    IEnumerator CollectBonus(bool isViewAd, string adViewType) {
        // Waits one frame before reading the entity and starting payment.
        yield return null;

        // This total is only for display in the result popup; the server call below gets the raw
        // coins and multiplier. With BonusCoins 1,000 and VideoBonus 3, an ad shows 3,000 and a
        // plain collect shows 1,000.
        long amount = (isViewAd ? (bonusEntity.BonusCoins * bonusEntity.VideoBonus) : (bonusEntity.BonusCoins));

        LogManager.D("amount : " + amount);

        CompleteCallback callback = new CompleteCallback();
        callback.SetParseCallback(delegate (int returnCode, object obj) {
            LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);

            // Any other return code leaves the popup open as it is.
            if (returnCode == CompleteCallback.OK) {
                if (isViewAd && popupAdViewResultController != null) {
                    // The result popup receives this controller as its CompleteAdViewResult; when
                    // it finishes, onFinishAdViewResult closes this popup.
                    popupAdViewResultController.ShowResultViewAds(this, amount);
                }
                else {
                    FinishPopupAllin();
                }
            }
        });

        // Payment
        StartCoroutine(timeBonusService.CollectBonus_Type(true, BonusType.AllInBonus, bonusEntity.BonusCoins, bonusEntity.VideoBonus, isViewAd, adViewType, callback));
    }

    /// <summary>
    /// Refreshes the shown balance before the callback runs; deactivating then triggers OnDisable,
    /// which unhooks every listener.
    /// </summary>
    void FinishPopupAllin() {
        BalanceController.instance.SetBindingPointBalance();

        if (onFinishPopup != null) {
            onFinishPopup();
        }

        this.gameObject.SetActive(false);
    }
    /* =================================
     * 배경 사운드 Control
     * =================================
     */
    private void onStartAdViewResult() {
        // Lobby music is paused while the ad result view is on screen and resumed in
        // onFinishAdViewResult.
        if (LobbySoundController.instance != null) {
            LobbySoundController.instance.Pause();
        }
    }

    public void  onFinishAdViewResult() {
        FinishPopupAllin();

        if (LobbySoundController.instance != null) {
            LobbySoundController.instance.ReStart();
        }
    }
}
