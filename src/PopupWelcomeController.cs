/*
 * Runs a welcome bonus popup that lets the player collect a base coin bonus, or a multiplied one
 * after watching an ad. ShowDataBinding loads the welcome bonus entity, fills the coin text and
 * the multiplier sprite, then activates the object. OnEnable resolves missing references and hooks
 * the button clicks and static ad events, and OnDisable unhooks them. Both collect paths pass a
 * callback to the time bonus service's CollectBonus_Type coroutine. When that callback reports OK,
 * the ad path opens the ad result view, and the plain path closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupWelcomeController : MonoBehaviour, CompleteAdViewResult
{
	public Text txtPaymentCoins;
	public Image imgMutipleVideoBonus;
	public Button btnGetCoins;
	public Button btnWatchingVideo;
	public Sprite[] imgNumberArr;

	public PopupAdViewResultController popupAdViewResultController;
	public FBWatchingVideoView fBWatchingVideoView;

	TimeBonusService timeBonusService;
	Action onFinishPopup;
	BonusEntity bonusEntity;

	public void ShowDataBinding(Action onFinishPopup)
	{
		this.onFinishPopup = onFinishPopup;

		SetDataBinding();
		ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_WELCOME_BONUS.ToString());
		// Activation comes after binding because it fires OnEnable, which wires the buttons. This
		// way bonusEntity is loaded before any collect can run.
		gameObject.SetActive(true);
	}

	protected void SetDataBinding()
	{
		try
		{
			bonusEntity = LocalDataService.GetInstance().GetBonusEntity(BonusType.WelcomeBonus, 1);
			txtPaymentCoins.text = bonusEntity.BonusCoins.ToString("N0");
			// VideoBonus is used directly as an index, so a multiplier of 3 shows imgNumberArr[3].
			// An out-of-range value throws and is only logged.
			imgMutipleVideoBonus.sprite = imgNumberArr[bonusEntity.VideoBonus];
		}
		catch (Exception e)
		{
			LogManager.D(e.ToString());
		}
	}

	public void OnEnable()
	{
		LogManager.D("OnEnable");
		// References set in the inspector are kept, and a scene-wide search runs only when a field
		// is empty.
		if (popupAdViewResultController == null)
		{
			popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
		}

		if (fBWatchingVideoView == null)
		{
			fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
		}

		if (timeBonusService == null)
		{
			timeBonusService = TimeBonusService.instance;
		}

		// If no shared instance exists, a TimeBonusService component on this same object is used
		// instead.
		if (timeBonusService == null)
		{
			timeBonusService = gameObject.GetComponent<TimeBonusService>();
		}

		_initAddListener();
	}

	public void OnDisable()
	{
		LogManager.D("OnDisable");
		_removeAddListener();
	}

	void _initAddListener()
	{
		try
		{
			// These are static events, so the matching removals in _removeAddListener are what
			// detach this instance.
			PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
			PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;
			btnWatchingVideo.onClick.AddListener(() => {
				LogManager.D("btnWatchingVideo");
				AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[]{btnGetCoins, btnWatchingVideo}, BonusType.WelcomeBonus);
			});
			btnGetCoins.onClick.AddListener(() => {
				LogManager.D("btnGetCoins");
				StartCoroutine(CollectBonus(false, string.Empty));
			});
			AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
			AdsManager.instance.InitListener();
		}
		catch (Exception e)
		{
			LogManager.D(e.ToString());
		}
	}

	void _removeAddListener()
	{
		try
		{
			PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
			PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;
			// RemoveAllListeners clears every click listener on these buttons, not only the ones
			// added here.
			btnWatchingVideo.onClick.RemoveAllListeners();
			btnGetCoins.onClick.RemoveAllListeners();
			AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;
			AdsManager.instance.UnInitListener();
		}
		catch (Exception e)
		{
			LogManager.D(e.ToString());
		}
	}

	private void OnFinishedAdvertiseViewResult(string adViewType)
	{
		LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
		StartCoroutine(CollectBonus(true, adViewType));
	}

	System.Collections.IEnumerator CollectBonus(bool isViewAd, string adViewType)
	{
		yield return null;
		LogManager.D(string.Format("CollectBonus, isViewAd : {0}, adViewType : {1}", isViewAd, adViewType));
		// With 500 base coins and VideoBonus 3, this gives 1500 after an ad and 500 otherwise. The
		// value only feeds the result view, because the service receives the base coins and the
		// multiplier separately.
		long amount = isViewAd ? bonusEntity.BonusCoins * bonusEntity.VideoBonus : bonusEntity.BonusCoins;
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback(delegate(int returnCode, object obj)
		{
			LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);
			if (returnCode == CompleteCallback.OK)
			{
				if (isViewAd)
				{
					if (popupAdViewResultController != null)
					{
						popupAdViewResultController.ShowResultViewAds(this, amount);
					}
				}
				else
				{
					// The plain path has no result view, so the popup closes as soon as the
					// service reports OK.
					onFinishAdViewResult();
				}
			}
		});
		StartCoroutine(timeBonusService.CollectBonus_Type(true, BonusType.WelcomeBonus, bonusEntity.BonusCoins, bonusEntity.VideoBonus, isViewAd, adViewType, callback));
	}

	void onStartAdViewResult()
	{
		LogManager.D("onStartAdViewResult");
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.Pause();
		}
	}

	/// <summary>
	/// Refreshes the balance display, resumes lobby sound, runs the close callback and hides the
	/// popup. Hiding fires OnDisable, which unhooks every listener.
	/// </summary>
	public void onFinishAdViewResult()
	{
		LogManager.D("onFinishAdViewResult");
		BalanceController.instance.SetBindingPointBalance();
		if (LobbySoundController.instance != null)
		{
			LobbySoundController.instance.ReStart();
		}

		if (onFinishPopup != null)
		{
			onFinishPopup();
		}
		gameObject.SetActive(false);
	}
}
