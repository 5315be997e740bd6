/*
 * Runs a popup in which the player watches an ad to gain a new character. While the object is
 * enabled, it wires the watch, close, change-now and change-later buttons and listens for
 * AdsManager's ad-finished event. OnDisable removes all of these and hides the black backdrop.
 * When an ad finishes, TakeCharacter asks UserService to grant characterType; its callback
 * refreshes the character list and replaces the watch-video popup with the change popup. Change
 * now stores and saves the new character ID and raises OnChangeNewCharacter. Change later only
 * sets isTakeNewCharacter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterTakeController : MonoBehaviour
{
	public static Action<EnumCharacterType> OnChangeNewCharacter;
	public static Action<EnumCharacterType> OnShowPopupTakeNewCharacter;
    public FBWatchingVideoView fBWatchingVideoView;

	public GameObject blackBaseGameObject;
	public GameObject objPopupWatchingVideo;
	public Button btnWatchingVideo;
	public Button btnClose;

	public GameObject objPopupChange;
	public Button btnChangeNow;
	public Button btnChangeLater;

	public EnumCharacterType characterType = EnumCharacterType.Nara;

	public void OnEnable()
	{
		objPopupWatchingVideo.SetActive(true);

		btnWatchingVideo.onClick.AddListener(() =>
	   	{
	   		AdsManager.instance.PlayAdvertise(this.fBWatchingVideoView, new Button[] { btnWatchingVideo, btnClose }, BonusType.CharactorTake);
	   	});
		btnClose.onClick.AddListener(() =>
	   	{
			this.objPopupWatchingVideo.SetActive(false);
	      	this.gameObject.SetActive(false);
	   	});

		btnChangeNow.onClick.AddListener(() =>
	   	{
			UserController.instance.UserModel.characterID = (int)characterType;
			UserController.instance.SaveUserInfo();
			if(OnChangeNewCharacter != null)
			{
				OnChangeNewCharacter(characterType);
			}

			this.objPopupChange.SetActive(false);
	      	this.gameObject.SetActive(false);
	   	});

		btnChangeLater.onClick.AddListener(() =>
	   	{
			UserController.instance.isTakeNewCharacter = true;

			objPopupChange.SetActive(false);
	      	this.gameObject.SetActive(false);
	   	});

		// This pairs with the unsubscribe in OnDisable, so re-enabling the popup subscribes only
		// one handler.
		AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;
		AdsManager.instance.InitListener();

		blackBaseGameObject.SetActive(true);

		if(OnShowPopupTakeNewCharacter != null)
		{
			OnShowPopupTakeNewCharacter(characterType);
		}
	}

	public void OnDisable()
	{
		// These clear the lambdas added in OnEnable; without this, every re-enable would stack
		// another copy of each handler.
		btnWatchingVideo.onClick.RemoveAllListeners();
		btnClose.onClick.RemoveAllListeners();
		btnChangeNow.onClick.RemoveAllListeners();
		btnChangeLater.onClick.RemoveAllListeners();

		AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;
		AdsManager.instance.UnInitListener();

		blackBaseGameObject.SetActive(false);
	}

	void OnFinishedAdvertiseViewResult(string adViewType)
	{
		LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);
		StartCoroutine(TakeCharacter(adViewType));
	}

	public IEnumerator TakeCharacter(string adViewType)
	{
		yield return null;
		var callback = new CompleteCallback();
		callback.SetParseCallback ((returnCode, obj) => {
			UserController.instance.InitCharacterList();
			this.objPopupWatchingVideo.SetActive(false);
			objPopupChange.SetActive(true);
		});

		yield return StartCoroutine(UserService.instance.TakeNewCharacter(characterType, callback));

		// The bonus is collected only after the take request coroutine has finished, and is
		// skipped when no TimeBonusService instance exists.
		if(TimeBonusService.instance != null)
		{
			yield return StartCoroutine(TimeBonusService.instance.CollectBonus_Type(true, BonusType.CharactorTake, 0, 1, true, adViewType, null));
		}
	}
}
