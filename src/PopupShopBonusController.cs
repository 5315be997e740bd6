/*
 * Runs the bonus popup shown after a purchase, offering extra coins for watching an ad. The
 * purchase popups call SetPaymentModel and then activate it, so OnEnable can bind the coin,
 * percent and total texts from that product. Watching an ad records the pre-apply balance. The
 * finished-ad event runs CollectBonus, which sends only the bonus part to TimeBonusService; on an
 * OK reply it shows the full total in the result popup or closes. OnDisable unhooks everything and
 * runs the end callback, which the shown callers use to close their own popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class PopupShopBonusController : MonoBehaviour, CompleteAdViewResult
{
    public PopupAdViewResultController popupAdViewResultController;
    public FBWatchingVideoView fBWatchingVideoView;

    public Button btnCancel;
    public Button btnWatchVideo;
    public Text txtCoins;
    public Text txtPercent;
    public Text txtCoinsTotal;

    private PaymentTypeEntity paymentTypeEntity;
    private TimeBonusService timeBonusService;

    /// <summary>
    /// Taken when the ad starts and written back in FinishPopupShop, but only if it is above zero.
    /// </summary>
    private long beforeBalance;
    
    private Action onEndPopupShopBonus;

    public void OnEnable() {
        LogManager.D("PopupShopBonusController, OnEnable");

        if (popupAdViewResultController == null) {
            popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
        }

        if (fBWatchingVideoView == null) {
            fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
        }

        _initAddListener();
        SetDataBinding();
    }

    public void OnDisable() {
        LogManager.D("PopupShopBonusController, OnDisable");

        _removeAddListener();

        if(onEndPopupShopBonus != null)
        {
            onEndPopupShopBonus();
        }
    }
    
    /// <summary>
    /// Must run before activation, because OnEnable binds the texts from paymentTypeEntity at once.
    /// </summary>
    public void SetPaymentModel(PaymentTypeEntity paymentTypeEntity, Action onEndPopupShopBonus)
    {
        this.paymentTypeEntity = paymentTypeEntity;
        this.onEndPopupShopBonus = onEndPopupShopBonus;
    }
    
    private void _initAddListener() {

        try {
            if (timeBonusService == null) {
                timeBonusService = TimeBonusService.instance;
            }
            if (timeBonusService == null) {
                timeBonusService = this.gameObject.GetComponent<TimeBonusService>();
            }

            // Static events, so they must be removed in _removeAddListener, or a hidden popup
            // would react to later ads.
            PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
            PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;

            btnCancel.onClick.AddListener(() => {
                // Cancel refreshes the balance without restoring beforeBalance, then closes.
                BalanceController.instance.SetBindingPointBalance();

                this.gameObject.SetActive(false);
            });

            btnWatchVideo.onClick.AddListener(() => {
                beforeBalance = UserController.instance.GetBeforeApplyUserCoins();

                AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { btnWatchVideo, btnCancel }, true, BonusType.PaymentBonus);
            });

            AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;

            AdsManager.instance.InitListener();
        }
        catch(Exception e) {
            LogManager.D(e.ToString());
        }
    }

    private void _removeAddListener() {
        PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
        PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;

        btnCancel.onClick.RemoveAllListeners();
        btnWatchVideo.onClick.RemoveAllListeners();

        AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;

        AdsManager.instance.UnInitListener();
    }

    private void SetDataBinding() {

        txtCoins.text = paymentTypeEntity.coins.ToString("N0");
        txtPercent.text = string.Format("{0}%", paymentTypeEntity.videoBonus);

        // Dividing by 100.0 keeps the fraction: 10,000 coins at 15 gives 11,500, and "N0" rounds
        // the display.
        double totalCoins = paymentTypeEntity.coins + (paymentTypeEntity.coins * (paymentTypeEntity.videoBonus / 100.0));

        LogManager.D("totalCoins : " + totalCoins);

        txtCoinsTotal.text = totalCoins.ToString("N0");
    }

    private void OnFinishedAdvertiseViewResult(string adViewType) {
        LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);

        StartCoroutine(CollectBonus(true, adViewType));
    }

    IEnumerator CollectBonus(bool isViewAd, string adViewType) {
        LogManager.D(string.Format("CollectBonus, isViewAd : {0}, adViewType : {1}", isViewAd, adViewType));
        LogManager.D("paymentTypeEntity : " + paymentTypeEntity.ToString());

        yield return null;

        try {
            
            // The displayed amount is coins plus bonus, while the payment sends only the bonus.
            // For 10,000 at 15 that is 11,500 shown and 1,500 sent; 999 at 15 gives 149.85, which
            // is cut to 149 by the cast.
            long bonusDisplay = (paymentTypeEntity.coins + (long)(paymentTypeEntity.coins * (paymentTypeEntity.videoBonus / 100.0)));
            
            long bonus = (long)(paymentTypeEntity.coins * (paymentTypeEntity.videoBonus / 100.0));

            LogManager.D("bonus : " + bonus);

            CompleteCallback callback = new CompleteCallback();
            callback.SetParseCallback(delegate (int returnCode, object obj) {
                LogManager.D("TimeBonusService.CollectBonus_Type, returnCode : " + returnCode);
                LogManager.O("popupAdViewResultController", popupAdViewResultController);

                // Any other return code leaves the popup open.
                if (returnCode == CompleteCallback.OK) {
                    if (isViewAd && popupAdViewResultController != null)
                    {
                        popupAdViewResultController.ShowResultViewAds(this, bonusDisplay);
                    }
                    else
                    {
                        FinishPopupShop();
                    }
                }
            });
            LogManager.D("timeBonusService : " + (timeBonusService == null ? "null" : "ok"));

            // Payment
            StartCoroutine(timeBonusService.CollectBonus_Type(true, BonusType.PaymentBonus, bonus, 1, isViewAd, adViewType, callback));
        }
        catch(Exception e) {
            LogManager.D("CollectBonus : " + e.ToString());
        }
    }

    void FinishPopupShop()
    {
        if (BalanceController.instance != null) {
            // The pre-ad balance is restored only when one was recorded, so the refreshed display
            // starts from it.
            if (beforeBalance > 0) {
                UserController.instance.UserModel.BeforeApplyUserCoins = beforeBalance;
            }
            BalanceController.instance.SetBindingPointBalance();
        }

        this.gameObject.SetActive(false);
    }

    /* =================================
     * 배경 사운드 Control
     * =================================
     */
    private void onStartAdViewResult() {
        if (LobbySoundController.instance != null) {
            LobbySoundController.instance.Pause();
        }
    }

    /// <summary>
    /// Called when the result popup finishes: it closes this popup and resumes the lobby music
    /// paused in onStartAdViewResult.
    /// </summary>
    public void onFinishAdViewResult() {
        FinishPopupShop();

        if (LobbySoundController.instance != null) {
            LobbySoundController.instance.ReStart();
        }
    }
}
