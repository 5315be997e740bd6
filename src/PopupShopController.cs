/*
 * Each enable reloads the packages for the build's platform and package type, fills and wires one
 * button a package, and starts the PaymentUtils session. OnDisable removes every listener and ends
 * that session, so repeated showings never stack listeners. A successful purchase opens the shop
 * bonus popup, and closing it hides this popup. Every way of hiding the popup runs OnDisable,
 * which calls the onClose from the last Show.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

/// <summary>
/// The shop popup of the lobby and the stages: the platform's coin packages, bought through
/// PaymentUtils, and the free coins that can be taken MaxCountOfFreeBonus times a day.
/// </summary>
public class PopupShopController : MonoBehaviour, PopupOnOff
{
	/// <summary>
	/// One row a package: its buy button, with the coins and the price as child texts.
	/// </summary>
	public Button[] btnBuyCoins;
	public Button btnFreeCoins;
	public Button btnClose;

	/// <summary>
	/// The bonus popup is found once, on the first enable, and reused after that.
	/// </summary>
	private PopupShopBonusController popupShopBonusController;
	private Action onClose;
	private List<PaymentTypeEntity> productList;
	private TimeBonusService timeBonusService;

	public void Show(Action onClose)
	{
		this.onClose = onClose;
		gameObject.SetActive(true);
	}

	public void OnEnable()
	{
		if (timeBonusService == null)
		{
			timeBonusService = TimeBonusService.instance;
		}
		if (popupShopBonusController == null)
		{
			popupShopBonusController = CommonUtils<PopupShopBonusController>.FindOneFromAllObject();
		}

		productList = LocalDataService.GetInstance().GetPaymentTypeEntityList(BuildSettings.platformTypeID, EnumPaymentType.Default, BuildSettings.instance.PackageTypeID_Payment);
		for (int i = 0; i < btnBuyCoins.Length; i++)
		{
			// Buttons past the number of packages are hidden. Packages past the number of buttons
			// are not shown.
			btnBuyCoins[i].gameObject.SetActive(i < productList.Count);
			if (i < productList.Count)
			{
				PaymentTypeEntity entity = productList[i];
				// Each row needs the coins text as child 0 and the price text as child 1.
				btnBuyCoins[i].transform.GetChild(0).GetComponent<Text>().text = entity.coins.ToString("N0");
				btnBuyCoins[i].transform.GetChild(1).GetComponent<Text>().text = string.Format("$ {0}", entity.USD);
				// The entity is declared inside the loop, so each lambda captures its own package.
				// One loop variable would leave every button buying the same one.
				btnBuyCoins[i].onClick.AddListener(() => Buy(entity));
			}
		}

		// The button works only while the count is below the daily maximum. For example, with a
		// maximum of 3 and a count of 3, it is disabled.
		btnFreeCoins.interactable = UserController.instance.UserModel.countOfFreeBonus < BuildSettings.instance.MaxCountOfFreeBonus;
		btnFreeCoins.onClick.AddListener(() => StartCoroutine(CollectFreeCoins()));
		btnClose.onClick.AddListener(() => gameObject.SetActive(false));

		if (PaymentUtils.instance != null)
		{
			PaymentUtils.instance.Init();
		}
	}

	public void OnDisable()
	{
		foreach (Button button in btnBuyCoins)
		{
			button.onClick.RemoveAllListeners();
		}
		btnFreeCoins.onClick.RemoveAllListeners();
		btnClose.onClick.RemoveAllListeners();

		if (PaymentUtils.instance != null)
		{
			PaymentUtils.instance.UnInit();
		}

		// This runs on every hide, whether by the close button, the back key or the bonus popup
		// closing the shop.
		if (onClose != null)
		{
			onClose();
		}
	}

	private void Buy(PaymentTypeEntity entity)
	{
		LogManager.D("PopupShopController, Buy : " + entity);
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback(delegate (int returnCode, object obj)
		{
			// Only OK opens the bonus popup. Its close action hides the shop, which in turn runs
			// OnDisable.
			if (returnCode == CompleteCallback.OK)
			{
				popupShopBonusController.SetPaymentModel(entity, () => gameObject.SetActive(false));
				popupShopBonusController.gameObject.SetActive(true);
			}
			else if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
			{
				AlertUtils.instance.SetAlertOnClickCallback(obj.ToString(), delegate (int index, object obj2) { });
				AlertUtils.instance.Show();
			}
		});
		StartCoroutine(PaymentUtils.instance.Payment(entity, callback));
	}

	private System.Collections.IEnumerator CollectFreeCoins()
	{
		// The button is disabled while a collection is pending, so a second tap cannot start
		// another one.
		btnFreeCoins.interactable = false;
		BonusEntity entity = LocalDataService.GetInstance().GetBonusEntity(BonusType.FreeBonus, 1);
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback(delegate (int returnCode, object obj)
		{
			// This runs for any return code. It refreshes the balance and re-enables the button
			// from the user's current count.
			BalanceController.instance.SetBindingPointBalance();
			btnFreeCoins.interactable = UserController.instance.UserModel.countOfFreeBonus < BuildSettings.instance.MaxCountOfFreeBonus;
		});
		yield return StartCoroutine(timeBonusService.CollectBonus_Type(true, BonusType.FreeBonus, entity.BonusCoins, 1, false, string.Empty, callback));
	}

	/// <summary>
	/// This returns false when the shop is already hidden, so the back-key loop tries the next
	/// popup.
	/// </summary>
	public bool CheckPopupClose()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}
		gameObject.SetActive(false);
		return true;
	}
}
