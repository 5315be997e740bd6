using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// The popup of a gift that a character sent: the character and the coins, which the player takes.
/// </summary>
public class PopupPushGiftController : MonoBehaviour
{
	/// <summary>
	/// One picture a character, by characterID - 1.
	/// </summary>
	public GameObject[] characterArr;
	public Text txtPoint;
	public Button btnReceive;

	private FriendService friendService;

	public void ShowDataBinding(LobbyNewMarkBean bean, Action onClose)
	{
		if (friendService == null)
		{
			friendService = gameObject.AddComponent<FriendService>();
		}

		for (int i = 0; i < characterArr.Length; i++)
		{
			characterArr[i].SetActive(i == bean.characterID - 1);
		}
		txtPoint.text = bean.giftModel.point.ToString("N0");

		btnReceive.onClick.RemoveAllListeners();
		btnReceive.onClick.AddListener(delegate
		{
			btnReceive.onClick.RemoveAllListeners();
			CompleteCallback callback = new CompleteCallback();
			callback.SetParseCallback(delegate (int returnCode, object obj)
			{
				BalanceController.instance.SetBindingPointBalance();
				gameObject.SetActive(false);
				onClose();
			});
			StartCoroutine(friendService.ReceiveGift(bean.giftModel, callback));
		});

		ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_RECEIVE_GIFT_FROM_CHARACTER.ToString());
		gameObject.SetActive(true);
	}
}
