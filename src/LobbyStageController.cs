using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lobby: its stage buttons, the popups that its buttons open, the black base behind them and
/// the popup queue that runs when the player comes in.
/// </summary>
public class LobbyStageController : MonoBehaviour
{
	public static LobbyStageController instance;

	public GameObject blackBase;

	public PopupTimeBonusController popupTimeBonusController;
	public PopupProfileController popupProfileController;
	public PopupFriendController popupFriendController;

	private LobbyNewMarkBean bean = new LobbyNewMarkBean();
	private FriendService friendService;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		friendService = gameObject.AddComponent<FriendService>();
	}

	/// <summary>
	/// Once the user is loaded, gathers the lobby's new marks and starts the popup queue; the queue's
	/// popups are offered on the first entry only.
	/// </summary>
	IEnumerator Start()
	{
		while (UserController.instance == null || UserController.instance.UserModel == null)
		{
			yield return null;
		}

		CompleteCallback callback = new CompleteCallback();
		callback.isShowProgress = false;
		callback.SetParseCallback(delegate (int returnCode, object obj)
		{
			if (returnCode == CompleteCallback.OK)
			{
				bean.countOfRequest = ((List<Parse.ParseUser>)obj).Count;
			}
		});
		yield return StartCoroutine(friendService.GetRequestFriendUserList_ToMe(callback));

		CompleteCallback giftCallback = new CompleteCallback();
		giftCallback.isShowProgress = false;
		giftCallback.SetParseCallback(delegate (int returnCode, object obj)
		{
			if (returnCode == CompleteCallback.OK)
			{
				List<GiftModel> giftList = (List<GiftModel>)obj;
				bean.countOfCollect = giftList.Count;
				bean.giftModel = giftList.Find(gift => gift.characterID >= 1);
				bean.characterID = bean.giftModel == null ? 0 : bean.giftModel.characterID;
			}
		});
		yield return StartCoroutine(friendService.GetReceiveGiftList(giftCallback));

		BalanceController.instance.SetBalanceText(UserController.instance.GetCoins());
		LogManager.D("LobbyStageController, " + bean);
		PopupSystemController.instance.StartCheckPopup(bean);
		BuildSettings.instance.IS_INIT_LOBBY = false;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			foreach (PopupOnOff popup in new PopupOnOff[] { BalanceController.instance.popupOptionController, BalanceController.instance.popupShopController, popupTimeBonusController, popupProfileController, popupFriendController })
			{
				if (popup.CheckPopupClose())
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// A stage button: the lobby gives way to the stage that the button holds.
	/// </summary>
	public void OnClickStage(StageEntity stage)
	{
		LoadingController.instance.SimpleGO(EnumSceneType.LOBBY, SceneTypeHelper.GetEnumSceneType(stage.stageNumber));
	}

	public void OnClickTimeBonus()
	{
		blackBase.SetActive(true);
		popupTimeBonusController.Show();
	}

	public void OnClickProfile()
	{
		blackBase.SetActive(true);
		popupProfileController.InitSetData();
	}

	public void OnClickFriend()
	{
		blackBase.SetActive(true);
		popupFriendController.objPopup.SetActive(true);
		popupFriendController.GetFriendUserList(true, bean);
	}

	public void PopupHideBlackBase()
	{
		blackBase.SetActive(false);
	}
}
