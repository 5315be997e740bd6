using System.Collections;
using System.Text;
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

	public static PopupWatchFreeBonusController instance;

	private bool isAutoWatchVideo;

	public void SetBlackBase(GameObject blackBase)
	{
		this.blackBase = blackBase;
		return;
	}

	public void SetAutoWatchVideo(bool isAutoWatchVideo)
	{
		this.isAutoWatchVideo = isAutoWatchVideo;
		return;
	}

	private void Awake()
	{
		// Keeps the first instance; later copies do not replace the static reference.
		if (instance == null)
		{
			instance = this;
		}
		if (timeBonusService == null)
		{
			timeBonusService = TimeBonusService.instance;
		}
		// Falls back to a local TimeBonusService when no shared one exists.
		if (timeBonusService == null)
		{
			timeBonusService = gameObject.AddComponent<TimeBonusService>();
		}
		return;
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
		// Subscriptions made here are undone in OnDisable; the button listeners are also removed
		// there, so re-enabling does not stack duplicate handlers.
		PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
		PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;
		AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
		AdsManager.instance.InitListener();
		btnWatchingVideo.interactable = true;
		btnClose.interactable = true;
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
		// The auto-watch flag is one-shot, cleared before playing so a later enable does not
		// replay the ad.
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
		// Clears a pending auto-watch request so closing the popup cancels it.
		isAutoWatchVideo = false;
		if (blackBase != null && blackBase.activeSelf == true)
		{
			blackBase.SetActive(false);
		}
		if (BalanceController.instance != null)
		{
			BalanceController.instance.CheckAvaibleAdsReady();
		}
		return;
	}

	private void WatchVideo()
	{
		AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[1]
		{
			btnWatchingVideo
		}, BonusType.WatchFreeBonus);
	}

	private void InitBonusBar()
	{
		if (imgBonusBar != null)
		{
			// The animator object is toggled off and on so the bar animation restarts from the new
			// fill value.
			animatorBonusBar.gameObject.SetActive(false);
			long num = UserController.instance.UserModel.watchFreeBonusCount;
			LogManager.D(new StringBuilder("watchFreeBonusCount : ").Append(num).ToString());
			var array = imgBonusBar;
			foreach (var image in array)
			{
				// Each view fills a tenth of the bar, e.g. count 4 gives 0.4 and count 10 gives a
				// full bar.
				image.fillAmount = ((float)num * 10f) / 100f;
			}
			BalanceController.instance.SetWatchFreeBonusCount(num);
			animatorBonusBar.gameObject.SetActive(true);
		}
		if (imgMegaBonusMulti != null && 0 < imgMegaBonusMulti.Length && imgMulti != null && 0 < imgMulti.Length)
		{
			int watchFreeBonusMegaX = BuildSettings.instance.WatchFreeBonusMegaX;
			// Sprites are indexed from a multiplier of 2, so WatchFreeBonusMegaX 3 uses
			// imgMulti[1]; a multiplier below 2 or too large for the array leaves the current
			// sprites unchanged.
			if (watchFreeBonusMegaX >= 2 && imgMulti.Length > watchFreeBonusMegaX - 2)
			{
				var array2 = imgMegaBonusMulti;
				foreach (var image2 in array2)
				{
					image2.sprite = imgMulti[watchFreeBonusMegaX - 2];
				}
			}
		}
		return;
	}

	private void onStartAdViewResult()
	{
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.Pause();
		}
		return;
	}

	public void onFinishAdViewResult()
	{
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.ReStart();
		}
		FinishPopupWatchFreeBonus();
		return;
	}

	private void OnFinishedAdvertiseViewResult(string adViewType)
	{
		LogManager.D(new StringBuilder("OnFinishedAdvertiseViewResult, adViewType : ").Append(adViewType).ToString());
		CompleteCallback completeCallback = new CompleteCallback();
		completeCallback.SetParseCallback(delegate(int returnCode, object obj)
		{
			if (returnCode == CompleteCallback.OK)
			{
				CodeVideoFreeBonusModel codeVideoFreeBonusModel = (CodeVideoFreeBonusModel)obj;
				LogManager.D(new StringBuilder("model : ").Append(codeVideoFreeBonusModel.ToString()).ToString());
				long bonusCoins = codeVideoFreeBonusModel.bonusCoins;
				StartCoroutine(Collect(true, adViewType, bonusCoins));
			}
		});
		StartCoroutine(timeBonusService.GetVideoFreeBonus(completeCallback));
	}

	private IEnumerator Collect(bool isViewAd, string adViewType, long bonusCoins)
	{
		// Waits one frame so the collect starts outside the server callback that launched it.
		yield return null;
		LogManager.D(new StringBuilder("Collect, isViewAd : ").Append(isViewAd).ToString());
		LogManager.D(new StringBuilder("Collect, adViewType : ").Append(adViewType).ToString());
		try
		{
			LogManager.D(new StringBuilder("bonusCoins : ").Append(bonusCoins).ToString());
			long basicBonusCoins = bonusCoins;
			// Mega multiplier applies only when the stored count is a positive multiple of 10,
			// e.g. 10 gives WatchFreeBonusMegaX; 0 or 7 gives 1. The count is read before the
			// server confirms this view, so it reflects views already collected.
			int multi = ((UserController.instance.UserModel.watchFreeBonusCount <= 0 || UserController.instance.UserModel.watchFreeBonusCount % 10 != 0) ? 1 : BuildSettings.instance.WatchFreeBonusMegaX);
			int watchVideoStep = 1;
			// bonusCoins is the server base amount times multi, the amount shown; the service is
			// sent the base, basicBonusCoins, and multiplies it by multi itself for a viewed ad.
			bonusCoins *= multi;
			CompleteCallback callback = new CompleteCallback();
			callback.SetParseCallback(delegate(int returnCode, object obj)
			{
				LogManager.D(new StringBuilder("TimeBonusService.CollectBonus, returnCode : ").Append(returnCode).ToString());
				if (returnCode == CompleteCallback.OK)
				{
					// The count only advances after the server accepts the collect, so a failed
					// request neither fills the bar nor shifts the mega turn.
					UserController.instance.UserModel.watchFreeBonusCount++;
					// Values up to 10 are kept so that 10 can trigger the mega multiplier on the
					// next collect; 11 wraps to 1, so the bar runs 1..10 after the first cycle.
					if (UserController.instance.UserModel.watchFreeBonusCount > 10)
					{
						UserController.instance.UserModel.watchFreeBonusCount %= 10;
					}
					// Without an ad view or result popup, the bar and buttons are refreshed
					// directly instead of after the result popup closes.
					if (isViewAd == true && popupAdViewResultController != null)
					{
						if (multi != BuildSettings.instance.WatchFreeBonusMegaX)
						{
							popupAdViewResultController.ShowResultViewAds(this, bonusCoins);
						}
						else
						{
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
			LogManager.D(new StringBuilder("Collect, e : ").Append(e.ToString()).ToString());
		}
		yield break;
	}

	private void FinishPopupWatchFreeBonus()
	{
		BalanceController.instance.SetBindingPointBalance();
		btnClose.interactable = true;
		btnWatchingVideo.interactable = true;
		InitBonusBar();
		return;
	}
}
