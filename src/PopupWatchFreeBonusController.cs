/*
 * A popup that offers free coins for watching a rewarded video. OnEnable finds any missing
 * collaborators, subscribes to static ad events, wires the two buttons and draws the progress bar;
 * OnDisable removes each subscription and listener again. When an ad finishes,
 * OnFinishedAdvertiseViewResult fetches the base bonus from TimeBonusService, and Collect applies
 * the mega multiplier when the stored watch count is a positive multiple of 10, then sends the
 * collection. The result popup's finish event returns control to FinishPopupWatchFreeBonus, which
 * re-enables the buttons and redraws the bar. The watch count on UserModel drives both the bar and
 * the multiplier.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupWatchFreeBonusController : MonoBehaviour, CompleteAdViewResult
{
	public PopupAdViewResultController popupAdViewResultController;

	public Button btnWatchingVideo;

	public Button btnClose;

	public Animator animatorBonusBar;

	public Image[] imgBonusBar;

	public Image[] imgMegaBonusMulti;

	public Sprite[] imgMulti;

	public FBWatchingVideoView fBWatchingVideoView;

	private TimeBonusService timeBonusService;

	private GameObject blackBase;

	/// <summary>
	/// Awake assigns this only while it is empty, so the first popup to wake keeps it.
	/// </summary>
	public static PopupWatchFreeBonusController instance;

	private bool isAutoWatchVideo;

	public void SetBlackBase(GameObject blackBase)
	{
		this.blackBase = blackBase;
	}

	/// <summary>
	/// Set before activation so that OnEnable starts the ad at once; it is cleared there and in
	/// OnDisable, so one call triggers at most one automatic view.
	/// </summary>
	public void SetAutoWatchVideo(bool isAutoWatchVideo)
	{
		this.isAutoWatchVideo = isAutoWatchVideo;
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		// Reuses the shared TimeBonusService, and only when none exists adds its own to this
		// object.
		if (timeBonusService == null)
		{
			timeBonusService = TimeBonusService.instance;
		}
		if (timeBonusService == null)
		{
			timeBonusService = gameObject.AddComponent<TimeBonusService>();
		}
	}

	public void OnEnable()
	{
		LogManager.D("OnEnable");
		if (popupAdViewResultController == null)
		{
			popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
		}
		if (fBWatchingVideoView == null)
		{
			fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
		}
		LogManager.O("popupAdViewResultController", popupAdViewResultController);
		LogManager.O("fBWatchingVideoView", fBWatchingVideoView);
		// These are static events, so OnDisable must remove the same method groups or a disabled
		// popup would keep receiving ad results.
		PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
		PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;
		AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
		AdsManager.instance.InitListener();
		btnWatchingVideo.interactable = true;
		btnClose.interactable = true;
		// Listeners are added on every enable; RemoveAllListeners in OnDisable keeps repeated
		// enables from firing WatchVideo twice per click.
		btnWatchingVideo.onClick.AddListener(() =>
		{
			if (EventSoundController.instance != null)
			{
				EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
			}
			WatchVideo();
		});
		btnClose.onClick.AddListener(() =>
		{
			gameObject.SetActive(false);
		});
		if (BalanceController.instance != null)
		{
			BalanceController.instance.CheckAvaibleAdsReady();
		}
		InitBonusBar();
		// Runs after InitBonusBar, so the bar already shows the current count when the ad starts.
		if (isAutoWatchVideo == true)
		{
			isAutoWatchVideo = false;
			WatchVideo();
		}
	}

	public void OnDisable()
	{
		LogManager.D("OnDisable");
		PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
		PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;
		AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;
		AdsManager.instance.UnInitListener();
		btnWatchingVideo.onClick.RemoveAllListeners();
		btnClose.onClick.RemoveAllListeners();
		isAutoWatchVideo = false;
		if (blackBase != null && blackBase.activeSelf == true)
		{
			blackBase.SetActive(false);
		}
		if (BalanceController.instance != null)
		{
			BalanceController.instance.CheckAvaibleAdsReady();
		}
	}

	private void WatchVideo()
	{
		AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { btnWatchingVideo }, BonusType.WatchFreeBonus);
	}

	private void InitBonusBar()
	{
		if (imgBonusBar != null)
		{
			// The animator object is switched off while the fills change and back on once they are
			// set.
			animatorBonusBar.gameObject.SetActive(false);
			long watchFreeBonusCount = UserController.instance.UserModel.watchFreeBonusCount;
			LogManager.D("watchFreeBonusCount : " + watchFreeBonusCount);
			foreach (var image in imgBonusBar)
			{
				// Fill is count / 10: a count of 3 gives 0.3, and 10 gives a full bar.
				image.fillAmount = watchFreeBonusCount * 10f / 100f;
			}
			BalanceController.instance.SetWatchFreeBonusCount(watchFreeBonusCount);
			animatorBonusBar.gameObject.SetActive(true);
		}
		if (imgMegaBonusMulti != null && imgMegaBonusMulti.Length > 0 && imgMulti != null && imgMulti.Length > 0)
		{
			int watchFreeBonusMegaX = BuildSettings.instance.WatchFreeBonusMegaX;
			// Sprites are indexed from a multiplier of 2, so WatchFreeBonusMegaX 3 uses
			// imgMulti[1]; a multiplier below 2 or too large for the array leaves the current
			// sprites unchanged.
			if (watchFreeBonusMegaX >= 2 && imgMulti.Length > watchFreeBonusMegaX - 2)
			{
				foreach (var image in imgMegaBonusMulti)
				{
					image.sprite = imgMulti[watchFreeBonusMegaX - 2];
				}
			}
		}
	}

	private void onStartAdViewResult()
	{
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.Pause();
		}
	}

	/// <summary>
	/// Resumes the lobby sound paused in onStartAdViewResult before resetting the popup.
	/// </summary>
	public void onFinishAdViewResult()
	{
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.ReStart();
		}
		FinishPopupWatchFreeBonus();
	}

	/// <summary>
	/// Any return code other than OK skips Collect, so no coins are collected and the popup stays
	/// as it is.
	/// </summary>
	private void OnFinishedAdvertiseViewResult(string adViewType)
	{
		LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
		CompleteCallback completeCallback = new CompleteCallback();
		completeCallback.SetParseCallback(delegate(int returnCode, object obj)
		{
			if (returnCode == CompleteCallback.OK)
			{
				CodeVideoFreeBonusModel codeVideoFreeBonusModel = (CodeVideoFreeBonusModel)obj;
				LogManager.D("model : " + codeVideoFreeBonusModel.ToString());
				long bonusCoins = codeVideoFreeBonusModel.bonusCoins;
				StartCoroutine(Collect(true, adViewType, bonusCoins));
			}
		});
		StartCoroutine(timeBonusService.GetVideoFreeBonus(completeCallback));
	}

	private IEnumerator Collect(bool isViewAd, string adViewType, long bonusCoins)
	{
		// Waits one frame before collecting.
		yield return null;
		LogManager.D("Collect, isViewAd : " + isViewAd);
		LogManager.D("Collect, adViewType : " + adViewType);
		try
		{
			LogManager.D("bonusCoins : " + bonusCoins);
			long basicBonusCoins = bonusCoins;
			// With WatchFreeBonusMegaX 3, a count of 10 gives multi 3 and a count of 7 gives 1.
			int multi = ((UserController.instance.UserModel.watchFreeBonusCount <= 0 || UserController.instance.UserModel.watchFreeBonusCount % 10 != 0) ? 1 : BuildSettings.instance.WatchFreeBonusMegaX);
			int watchVideoStep = 1;
			// bonusCoins is the server base amount times multi, the amount shown; the service is
			// sent the base, basicBonusCoins, and multiplies it by multi itself for a viewed ad.
			bonusCoins *= multi;
			CompleteCallback callback = new CompleteCallback();
			callback.SetParseCallback(delegate(int returnCode, object obj)
			{
				LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);
				if (returnCode == CompleteCallback.OK)
				{
					// Counts above 10 wrap, so 10 becomes 11 and then 1, and the bar restarts at
					// 0.1 after filling.
					UserController.instance.UserModel.watchFreeBonusCount++;
					if (UserController.instance.UserModel.watchFreeBonusCount > 10)
					{
						UserController.instance.UserModel.watchFreeBonusCount %= 10;
					}
					if (isViewAd == true && popupAdViewResultController != null)
					{
						// This compares values, so a WatchFreeBonusMegaX of 1 sends every view
						// down the equation branch.
						if (multi != BuildSettings.instance.WatchFreeBonusMegaX)
						{
							popupAdViewResultController.ShowResultViewAds(this, bonusCoins);
						}
						else
						{
							// Base 1000 with multi 3 reads "1,000 X 3 = 3,000" under an English
							// culture.
							var countText =
								$"{basicBonusCoins.ToString("N0")} X {multi} = {(basicBonusCoins * multi).ToString("N0")}";
							popupAdViewResultController.ShowResultViewAds(this, bonusCoins, countText);
						}
					}
					else
					{
						FinishPopupWatchFreeBonus();
					}
				}
			});
			StartCoroutine(timeBonusService.CollectBonus_Type(true, BonusType.WatchFreeBonus, basicBonusCoins, multi, isViewAd, adViewType, watchVideoStep, callback));
		}
		catch (System.Exception e)
		{
			LogManager.D("Collect, e : " + e.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Refreshes the balance binding and redraws the bar with the count incremented by Collect.
	/// </summary>
	private void FinishPopupWatchFreeBonus()
	{
		BalanceController.instance.SetBindingPointBalance();
		btnClose.interactable = true;
		btnWatchingVideo.interactable = true;
		InitBonusBar();
	}
}
