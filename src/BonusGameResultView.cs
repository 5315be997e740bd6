/*
 * Shows the result of a finished bonus or multiply-wild round and lets the player collect the
 * coins directly or watch an ad to double them. A caller sets BonusGameResult and then activates
 * the object, so OnEnable can fill the texts, wire both buttons and the ad events, and start an
 * automatic ad timer. The OK path collects through TimeBonusService, counts the coins up, and
 * closes once counting ends. The ad path doubles the total and shows the ad result popup, whose
 * finish event closes this popup. OnDisable removes every subscription and listener and clears the
 * result, so each showing needs a fresh result set before activation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class BonusGameResultView : MonoBehaviour, CompleteAdViewResult {

	/// <summary>
	/// Delay in seconds between the end of coin counting and closing; OnEndCounting passes it to
	/// CloseBonusWait.
	/// </summary>
	public float waitCloseTime = 0.05f;

    public Button okButton;
    public Button watchingVideoButton;
    public Text summaryText;
    public Text totalWinText;
    public Text totalWinShadowText;

    public GameObject blackBaseGameObject;

    private PopupAdViewResultController popupAdViewResultController;
    private FBWatchingVideoView fBWatchingVideoView;

    /// <summary>
    /// Set through the BonusGameResult property before activation and cleared in OnDisable;
    /// CollectBonus and ClosePopupBonus read its fields directly, so it must be present whenever
    /// either runs.
    /// </summary>
    private BonusGameResult bonusGameResult;

	
	/// <summary>
	/// The two controller lookups run only while the fields are still null, so the search happens
	/// once per component. Every event and listener added here is removed in OnDisable, which keeps
	/// repeated showings from stacking handlers.
	/// </summary>
	public void OnEnable() {

        if(popupAdViewResultController == null) {
            popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
        }

        if (fBWatchingVideoView == null) {
            fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
        }

        PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
        PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;

        // With no result set, the texts keep whatever they showed last time.
        if (bonusGameResult != null) {

            if (bonusGameResult.Type == BonusGameResult.TYPE.BONUS_GAME) {

                SetSummaryText(bonusGameResult.BetCoins, bonusGameResult.SumCoins, bonusGameResult.MultipleValue);
            }
            else {
                // Only BONUS_GAME results have a bet, sum and multiplier breakdown; OnDisable
                // reactivates the summary so a later BONUS_GAME showing displays it again.
                summaryText.gameObject.SetActive(false);
            }
            
            SetTotalCoins(bonusGameResult.TotalCoins);
        }

        if (blackBaseGameObject != null) {
            blackBaseGameObject.SetActive(true);
        }

        if (watchingVideoButton != null) {
            watchingVideoButton.interactable = true;

            watchingVideoButton.onClick.AddListener(() => {
                WatchVideo();
            });
        }

        if (okButton != null) {

            okButton.interactable = true;

            okButton.onClick.AddListener(() => {
                // Disabling both buttons blocks a second collect and also makes the interactable
                // check in WaitForAutoWatchVideo fail, so the ad no longer starts on its own.
                okButton.interactable = false;
                watchingVideoButton.interactable = false;
                StartCoroutine(CollectBonus(false, string.Empty));
            });
        }

        AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
        AdsManager.instance.InitListener();

        StartCoroutine(WaitForAutoWatchVideo());
    }

    private void WatchVideo() {

        AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { okButton, watchingVideoButton }, BonusType.BonusGame);
    }

    /// <summary>
    /// Waits one frame and then the configured time, and plays the ad only if the popup is still
    /// active, the player has not pressed OK (both buttons still interactable) and an ad is ready.
    /// </summary>
    private IEnumerator WaitForAutoWatchVideo() {

        yield return null;

        if (BuildSettings.instance.DebugMode) {
            LogManager.D("WaitForAutoWatchVideo, wait : " + BuildSettings.instance.WaitTimeForAutoWatchVideo);
        }

        yield return new WaitForSeconds(BuildSettings.instance.WaitTimeForAutoWatchVideo);

        if (BuildSettings.instance.DebugMode) {
            LogManager.D("this.gameObject.activeSelf : " + this.gameObject.activeSelf);
            LogManager.D("okButton.interactable : " + okButton.interactable);
            LogManager.D("watchingVideoButton.interactable : " + watchingVideoButton.interactable);
            LogManager.D("AdsInitializer.instance.IsReadyAdvertise(false) : " + AdsInitializer.instance.IsReadyAdvertise(false));
        }

        if(this.gameObject.activeSelf && okButton.interactable && watchingVideoButton.interactable && AdsInitializer.instance.IsReadyAdvertise(false)) {
            WatchVideo();
        }
    }
	
	public void OnDisable() {

        // OnEndCounting is added only inside the collect callback; removing a handler that was
        // never added is a no-op in C#, so this line is harmless after an ad-only or cancelled
        // showing.
        SlotCountingCountroller.OnEndCounting -= OnEndCounting;
        PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
        PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;
        AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;
        AdsManager.instance.UnInitListener();

        // Cleared so a later activation without a new result skips the text setup in OnEnable.
        bonusGameResult = null;
        
        if(okButton != null)
            okButton.onClick.RemoveAllListeners();

        if (watchingVideoButton != null)
            watchingVideoButton.onClick.RemoveAllListeners();
        

        if (blackBaseGameObject != null) {
            blackBaseGameObject.SetActive(false);
        }

        if (summaryText != null) {
            summaryText.gameObject.SetActive(true);
        }
	}

    private void SetSummaryText(int betCoins, long score, int multiple) {

        if (summaryText != null) {
            // Example: bet 1000, score 25000 and multiple 3 give "1,000 X 25,000 X 3" under an
            // English culture, since N0 adds group separators and no decimals.
            summaryText.text = string.Format("{0} X {1} X {2}", betCoins.ToString("N0"), score.ToString("N0"), multiple.ToString("N0"));
        }
    }

    private void SetTotalCoins(long totalCoins) {

        if (totalWinText != null) {
            totalWinText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
        }

        if (totalWinShadowText != null) {
            totalWinShadowText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
        }
    }

    public BonusGameResult BonusGameResult {
        get {
            return bonusGameResult;
        }

        set {
            bonusGameResult = value;
        }
    }

    /// <summary>
    /// The counting controller animates both texts toward the bonus and raises OnEndCounting when
    /// it finishes, which closes this popup.
    /// </summary>
    private void BonusCounting(long bonus) {

        Text[] targetTexts = new Text[] { totalWinText, totalWinShadowText };
        SlotCountingCountroller.instance.SetNumberText_Reverse(targetTexts, bonus);
    }

    /// <summary>
    /// Yields one frame first, then waits time seconds before closing.
    /// </summary>
    private IEnumerator CloseBonusWait(float time) {

        yield return null;

        if (LogManager.EnableDebugLog) LogManager.D("CloseBonusWait, time : " + time);
        yield return new WaitForSeconds(time);
        if (LogManager.EnableDebugLog) LogManager.D("CloseBonusWait [1]");
        ClosePopupBonus();
        if (LogManager.EnableDebugLog) LogManager.D("CloseBonusWait [2]");
    }

    /// <summary>
    /// BONUS_GAME results notify and then clear the bonus spin controller, MULTIPLY_WILD results
    /// only notify their controller, and any other type just hides. Deactivating runs OnDisable,
    /// which also stops any other pending close coroutine on this component.
    /// </summary>
    private void ClosePopupBonus() {

        if (LogManager.EnableDebugLog) LogManager.D("ClosePopupBonus, bonusGameResult.Type : " + bonusGameResult.Type);

        if (bonusGameResult.Type == BonusGameResult.TYPE.BONUS_GAME) {
            BonusGameSpinSystemController.instance.CallEventOfFinishedBonusGame(bonusGameResult);
            BonusGameSpinSystemController.instance.Clear();
        }
        else if (bonusGameResult.Type == BonusGameResult.TYPE.MULTIPLY_WILD) {
            MultiplyWildBonusGameSpinSystemController.instance.CallEventOfFinishedBonusGame(bonusGameResult);
        }

        gameObject.SetActive(false); 
    }

    /// <summary>
    /// Handler for a finished ad; collects as an ad view and passes the ad type through to the
    /// service.
    /// </summary>
    private void OnFinishedAdvertiseViewResult(string adViewType) {

        if(LogManager.EnableDebugLog) {
            LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
        }

        StartCoroutine(CollectBonus(true, adViewType));
    }

    /// <summary>
    /// Builds a callback and starts the service coroutine, passing the total as it stands at this
    /// point. The try block covers only that setup, because the callback body runs later from the
    /// service coroutine.
    /// </summary>
    private IEnumerator CollectBonus(bool isViewAds, string viewAdType) {

        yield return null;

        try {

            CompleteCallback callback = new CompleteCallback();

            callback.SetParseCallback((returnCode, obj) => {

                LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);

                if(returnCode == CompleteCallback.OK) {

                    // Only a paid popup closes at the end of a count: its own count after okButton,
                    // or, after the ad, a later one in case another video took over the ad result
                    // popup. Before then, the end of another bonus's count leaves it open.
                    SlotCountingCountroller.OnEndCounting += OnEndCounting;

                    if(isViewAds && popupAdViewResultController != null) {

                        // Example: a total of 5,000 becomes 10,000 here and that doubled value is
                        // shown. The service call was already made with 5,000, because its
                        // arguments were evaluated before this callback ran.
                        bonusGameResult.TotalCoins = bonusGameResult.TotalCoins * 2;

                        popupAdViewResultController.ShowResultViewAds(this, bonusGameResult.TotalCoins);
                    }
                    else {

                        BonusCounting(bonusGameResult.TotalCoins);
                        // Five-second fallback alongside the count: whichever close happens first
                        // deactivates the object, and Unity stops this component's remaining
                        // coroutines on deactivation.
                        StartCoroutine(CloseBonusWait(5f));
                    }
                }
            });

            StartCoroutine(TimeBonusService.instance.CollectBonus_Type(true, BonusType.BonusGame, bonusGameResult.TotalCoins, 2, isViewAds, viewAdType, callback));
        }
        catch (Exception e) {
            LogManager.D("Collect, e : " + e.ToString());
        }
    }

	/// <summary>
	/// Runs on the end of any count once subscribed, and schedules the close after waitCloseTime.
	/// </summary>
	private void OnEndCounting() {

		try {
			LogManager.D("BonusGameResultView OnEndCounting");
			StartCoroutine(CloseBonusWait(this.waitCloseTime));
		}
		catch(Exception e) {

			LogManager.D(e.ToString());
		}
	}

    /// <summary>
    /// Pauses lobby sound while the ad result popup is shown.
    /// </summary>
    private void onStartAdViewResult() {

        if (LogManager.EnableDebugLog) LogManager.D("onStartAdViewResult");

        if(LobbySoundController.instance != null) {
            LobbySoundController.instance.Pause();
        }
    }

    /// <summary>
    /// Restarts lobby sound and closes this popup once the ad result popup finishes.
    /// </summary>
    public void onFinishAdViewResult() {

        if (LogManager.EnableDebugLog) LogManager.D("onFinishAdViewResult");

        if (LobbySoundController.instance != null) {
            LobbySoundController.instance.ReStart();
        }

        ClosePopupBonus();
    }
}
