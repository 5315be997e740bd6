/*
 * Drives the random-game popup from start to finish. Enabling it resets the highlights, wires the
 * buttons and subscribes to the ad-finished event, and after a configured delay it may start a
 * video by itself. A finished ad requests a zero-amount bonus from TimeBonusService. On an OK
 * answer the view draws a game type from RandomGameController and flashes the four choices for
 * about three seconds. It then lights the chosen one, raises OnShowRandomGameSelected and hides
 * itself two seconds later. Disabling the view removes every listener and the subscription that
 * OnEnable added.
 */
using System.Collections;
using System.Collections.Generic;
using BasicFrame.Define;
using DG.Tweening;
using TypeDefine;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RandomGameView : ZFSingletonMonoBehaviour<RandomGameView>
{
	#region public, protected field
	/// <summary>
	/// Raised when the flashing starts and when the final choice is lit, so other components can
	/// react, for example with sound.
	/// </summary>
	public static event Action OnShowRandomGameSelecting;
	public static event Action OnShowRandomGameSelected;

	public GameObject blackBase = null;
	public Button watchVideoButton = null;
	public Button closeButton = null;

	public GameObject freeCoinsBrightObj = null;
	public GameObject winUpBrightObj = null;
	public GameObject bossTimeBrightObj = null;
	public GameObject chanceBrightObj = null;
	#endregion public, protected field

	#region private field
	private FBWatchingVideoView fBWatchingVideoView = null;
    /// <summary>
    /// The type drawn by SelectRandomGameView. It stays NONE until a draw happens and goes back to
    /// NONE on each Reset.
    /// </summary>
    private EnumRandomGameType selectedRandomGameType = EnumRandomGameType.NONE;
	#endregion private field

	#region public, protected method
	public override IEnumerator Initialize()
	{
		this.Reset();
		yield break;
	}

	public void OnEnable()
	{
		// OnEnable runs each time the popup is shown, so the highlights and buttons start clean on
		// every showing.
		this.Reset();

		if (fBWatchingVideoView == null)
		{
			fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
		}

		if (this.watchVideoButton != null)
		{
			// The listeners added here are removed in OnDisable; without that pairing, each new
			// showing would stack one more handler per click.
			this.watchVideoButton.onClick.AddListener(() =>
			{
				// Disabled first to block a double tap. This also stops the auto-play check from
				// starting a second video.
				this.watchVideoButton.interactable = false;
				this.ShowWatchVideo();
			});
		}
		if (this.closeButton != null)
		{
			this.closeButton.onClick.AddListener(() =>
			{
				this.closeButton.interactable = false;
				// Hiding the object triggers OnDisable, which undoes everything set up here.
				_SetActive(this.gameObject, false);
			});
		}
		// Subscribed on every enable and unsubscribed on every disable, so exactly one handler is
		// live while the popup is visible.
		AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
		AdsManager.instance.InitListener();

		_SetActive(blackBase, true);
		// Starts the auto-play wait, which checks the popup state again when the delay ends.
		StartCoroutine(WaitForAutoWatchVideo());
	}

	public void OnDisable()
	{
		if (this.watchVideoButton != null)
		{
			this.watchVideoButton.onClick.RemoveAllListeners();
		}
		if (this.closeButton != null)
		{
			this.closeButton.onClick.RemoveAllListeners();

		}
		AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;
		AdsManager.instance.UnInitListener();

		_SetActive(blackBase, false);
	}

	/// <summary>
	/// 활성화
	/// </summary>
	public void Show()
	{
		_SetActive(this.gameObject, true);
	}

	public void ShowWatchVideo()
	{
		// Both buttons go to the ad player together with the bonus type.
		AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { watchVideoButton, closeButton }, BonusType.RandomGame);
	}

	private IEnumerator WaitForAutoWatchVideo()
	{
		// Waits one frame before starting the configured delay.
		yield return null;

		if (BuildSettings.instance.DebugMode)
		{
			LogManager.D("WaitForAutoWatchVideo, wait : " + BuildSettings.instance.WaitTimeForAutoWatchVideo);
		}
		yield return new WaitForSeconds(BuildSettings.instance.WaitTimeForAutoWatchVideo);
		if (BuildSettings.instance.DebugMode)
		{
			LogManager.D("this.gameObject.activeSelf : " + this.gameObject.activeSelf);
			LogManager.D("closeButton.interactable : " + this.closeButton.interactable);
			LogManager.D("watchVideoButton.interactable : " + watchVideoButton.interactable);
			LogManager.D("AdsInitializer.instance.IsReadyAdvertise(false) : " + AdsInitializer.instance.IsReadyAdvertise(false));
		}

		// Plays the video by itself only if the popup is still open, neither button has been
		// pressed and an ad is ready. A tap on either button turns its interactable flag off and
		// cancels the auto-play.
		if (this.gameObject.activeSelf &&
			this.closeButton.interactable &&
			watchVideoButton.interactable &&
			AdsInitializer.instance.IsReadyAdvertise (false))
		{
			ShowWatchVideo();
		}
	}
	#endregion public, protected method

   
    public void CallSelectRandomGameView()
    {
        StartCoroutine(SelectRandomGameView());
    }

    /// <summary>
    /// 게임을 확정함
    /// </summary>
    public IEnumerator SelectRandomGameView()
    {        
		// Locks both buttons for the rest of the sequence, because the result is already being
		// decided.
		if (watchVideoButton != null)
		{
			this.watchVideoButton.interactable = false;
		}
		if (closeButton != null)
		{
			this.closeButton.interactable = false;
		}

		selectedRandomGameType = RandomGameController.instance.ChooseRandomGameType();
        // The flashing always ends with every highlight off, so only the chosen one is lit
        // afterwards.
        yield return StartCoroutine(ShowRandomChoice());

        yield return new WaitForSeconds(0.5f);
        // NONE or any other unmatched type lights nothing, but the event still fires and the popup
        // still closes.
        switch (selectedRandomGameType)
        {
            case EnumRandomGameType.COINS:
                _SetActive(freeCoinsBrightObj, true);
                break;
            case EnumRandomGameType.NORMAL_HIGH:
                _SetActive(winUpBrightObj, true);
                break;
            case EnumRandomGameType.CHANCE:
                _SetActive(chanceBrightObj, true);
                break;
            case EnumRandomGameType.BOSS_TIME:
                _SetActive(bossTimeBrightObj, true);
                break;
        }

        if (OnShowRandomGameSelected != null)
        {
	        OnShowRandomGameSelected();
        }

        yield return new WaitForSeconds(2.0f);
        // Closing here runs OnDisable, which removes the listeners and the ad subscription.
        _SetActive(this.gameObject, false);
    }
    /// <summary>
    /// 랜덤게임을 확정하기 전 띄우는 화면 - 여러 그림이 탭탭탭 뜸
    /// </summary>
    private IEnumerator ShowRandomChoice()
    {
        float waitTime = 0.05f;

        if (OnShowRandomGameSelecting != null)
        {
	        OnShowRandomGameSelecting();
        }

        // Fifteen rounds of four highlights at 0.05 s each: 15 × 4 × 0.05 = 3 seconds of flashing.
        for (int i = 0; i < 15; i++)
        {
	        _SetActive(freeCoinsBrightObj, true);
	        yield return new WaitForSeconds(waitTime);
	        _SetActive(freeCoinsBrightObj, false);

	        _SetActive(winUpBrightObj, true);
	        yield return new WaitForSeconds(waitTime);
	        _SetActive(winUpBrightObj, false);

	        _SetActive(chanceBrightObj, true);
	        yield return new WaitForSeconds(waitTime);
	        _SetActive(chanceBrightObj, false);

	        _SetActive(bossTimeBrightObj, true);
	        yield return new WaitForSeconds(waitTime);
	        _SetActive(bossTimeBrightObj, false);
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Reset()
    {
        selectedRandomGameType = EnumRandomGameType.NONE;
        if (this.watchVideoButton != null)
        {
            this.watchVideoButton.interactable = true;
        }
        if (this.closeButton != null)
        {
            this.closeButton.interactable = true;
        }

        _SetActive(freeCoinsBrightObj, false);
        _SetActive(winUpBrightObj, false);
        _SetActive(bossTimeBrightObj, false);
        _SetActive(chanceBrightObj, false);
    }

    public bool IsActive()
    {
        return this.gameObject.activeSelf;
    }


    public EnumRandomGameType SelectedRandomGameType
    {
        get
        {
            return this.selectedRandomGameType;
        }
        set
        {
            this.selectedRandomGameType = value;
        }
    }

	/// <summary>
	/// Called through the AdsManager event while the popup is enabled. It passes the ad view type
	/// on to the bonus request.
	/// </summary>
	private void OnFinishedAdvertiseViewResult(string adViewType)
	{
		LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
		StartCoroutine(CollectBonus(true, adViewType));
	}

	private IEnumerator CollectBonus(bool isViewAd, string adViewType)
	{
		// Waits one frame so the request starts after the ad callback has returned.
		yield return null;

		long amount = 0;
		LogManager.D("amount : " + amount);
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((returnCode, obj) =>
		{
			LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);
			if (returnCode == CompleteCallback.OK)
			{
				CallSelectRandomGameView();
			}
		});
		// Requests the RandomGame bonus with an amount of 0. Only an OK reply goes on to draw and
		// show the game.
		StartCoroutine(TimeBonusService.instance.CollectBonus_Type(true, BonusType.RandomGame, 0, 1, isViewAd, adViewType, callback));
	}
}
