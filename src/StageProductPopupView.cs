/*
 * Shows the purchase popup offered when a stage is cleared. Show stores the product and stage
 * number, activates the popup and draws the price from digit sprites. Activation runs OnEnable,
 * which blocks the background, wires the buttons and initializes PaymentUtils; disabling undoes
 * all of these. A successful payment records the stage in the user's payment list, saves the user
 * info and opens the shop bonus popup. That popup's callback closes this popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TypeDefine;
using UnityEngine.UI;

// 스테이지 클리어 시 구매 팝업
public class StageProductPopupView : MonoBehaviour
{
	#region public, protected property field

	#region button
	public GameObject blackBase = null;                                 // 팝업이 뜬 동안 화면 터치 방지
	public Button buyButton = null;                                     // 구매 버튼 터치
	public Button closeButton = null;                                   // close 버튼 터치

	public Image buyImage = null;                                       // 구매 이미지
	public Image buyPriceImage = null;                                  // 구매 가격 이미지
	public Image buyPriceNumberImage = null;                            // 구매 가격 숫자 이미지
	#endregion // button
	#endregion // public, protected property field

	#region private property field
	/// <summary>
	/// Product passed to Show. It is used by the payment call, the bonus popup and the price
	/// display.
	/// </summary>
	private PaymentTypeEntity paymentTypeEntity = null;
	private static AlertUtils.onClickCallback alertUtilsOnClickCallback = null;

	/// <summary>
	/// False only while the popup is enabled. OnEnable and OnDisable keep it in step, so callers
	/// can poll it to learn when the popup has closed.
	/// </summary>
	private bool popupClosed = true;
	/// <summary>
	/// Stage to record as paid once the purchase succeeds.
	/// </summary>
	private int stageNumber = 0;

	private PopupShopBonusController popupShopBonusController = null;
	#endregion // private property field

	#region public, protected method
	public void Start()
	{
		if (closeButton != null)
		{
			_SetActive(closeButton.gameObject, true);
		}
	}

	public void OnEnable()
	{
		LogManager.D("OnEnable");
		if (popupShopBonusController == null)
		{
			// Found once and cached for later showings.
			popupShopBonusController = CommonUtils<PopupShopBonusController>.FindOneFromAllObject();
		}
		popupClosed = false;
		_SetActive(blackBase, true);
		this._InitializeButtons();
	}

	public void OnDisable()
	{
		popupClosed = true;
		_SetActive(blackBase, false);
		this._DestroyButtons();
	}

	public void Show(PaymentTypeEntity paymentTypeEntity, int stageNumber)
	{
		// Storing the product and stage before activation makes them available to the button
		// handlers that OnEnable wires.
		LogManager.I("StageProductPopupView, paymentTypeEntity : " + (paymentTypeEntity == null ? "null" : paymentTypeEntity.ToString()));
		this.paymentTypeEntity = paymentTypeEntity;
		this.stageNumber = stageNumber;
		_SetActive(this.gameObject, true);

		if (this.buyButton != null)
		{
			_SetActive(this.buyButton.gameObject, true);
		}

		// Runs after activation, so the price children are built under an active popup.
		this.ShowPrice();
	}

	private void ShowNothingPopup()
	{
		if (this.buyButton != null)
		{
			_SetActive(this.buyButton.gameObject, true);
		}
	}
	#endregion // public, protected method

	#region private method
	private void _InitializeButtons()
	{
		if (this.buyButton != null)
		{
			this.buyButton.interactable = true;
			// The buy handler starts the payment and then locks the button, so one click makes at
			// most one payment request.
			this.buyButton.onClick.AddListener(() =>
			{
				this.BuyProduct();

				this.buyButton.interactable = false;
			});
		}

		if (this.closeButton != null)
		{
			this.closeButton.interactable = true;
			this.closeButton.onClick.AddListener(() =>
			{
				this.closeButton.interactable = false;

				_SetActive(this.gameObject, false);
			});
		}

		if (PaymentUtils.instance != null)
		{
			// Paired with UnInit in _DestroyButtons, so PaymentUtils stays initialized only while
			// the popup is visible.
			PaymentUtils.instance.Init();
		}
	}

	private void _DestroyButtons()
	{
		if (this.buyButton != null)
		{
			this.buyButton.onClick.RemoveAllListeners();
		}

		if (this.closeButton != null)
		{
			this.closeButton.onClick.RemoveAllListeners();
		}

		if (PaymentUtils.instance != null)
		{
			// Runs on every disable, including the close that follows a successful purchase.
			PaymentUtils.instance.UnInit();
		}
	}

	private void BuyProduct()
	{
		LogManager.D("BuyProduct");

		CompleteCallback paymentCallback = new CompleteCallback();
		paymentCallback.SetParseCallback((int returnCode, object obj) =>
		{
			// On mobile, the progress background shown before payment is hidden again, whatever
			// the result.
			if (BuildSettings.platformTypeID == EnumPlatformType.Android ||
				BuildSettings.platformTypeID == EnumPlatformType.IOS)
			{
				if (ProgressUtils.instance != null)
				{
					ProgressUtils.instance.HideBackground();
				}
			}

			if (returnCode == CompleteCallback.OK)
			{
				// 처리 완료
				var paymentHistory = UserController.instance.UserModel.stagePaymentList;
				// The list is read, extended and assigned back, so the model holds the new stage
				// before SaveUserInfo sends it.
				paymentHistory.Add(stageNumber);
				UserController.instance.UserModel.stagePaymentList = paymentHistory;

				// 서버에 저장하기
				UserController.instance.SaveUserInfo();

				if (popupShopBonusController != null)
				{
					// The bonus popup gets the product and a callback that closes this popup, so
					// this popup stays open underneath it until that callback runs.
					popupShopBonusController.SetPaymentModel(paymentTypeEntity, () =>
					{
						this._SetActive(this.gameObject, false);
					});
					popupShopBonusController.gameObject.SetActive(true);
				}
			}
			else
			{
				// A failure with a null or empty message shows no alert; the buy button stays
				// locked until the next enable.
				string message = (obj == null || string.IsNullOrEmpty(obj.ToString())) ? string.Empty : obj.ToString();
				if (!string.IsNullOrEmpty(message))
				{
					AlertUtils.instance.SetAlertOnClickCallback(message, (int index, object obj2) =>
					{
					});

					AlertUtils.instance.Show();
				}
			}
		});

		if (BuildSettings.platformTypeID == EnumPlatformType.Android ||
			BuildSettings.platformTypeID == EnumPlatformType.IOS)
		{
			if (ProgressUtils.instance != null)
			{
				// Covers the screen during payment on Android and iOS; the payment callback hides
				// it.
				ProgressUtils.instance.ShowBackground();
			}
		}
		StartCoroutine(PaymentUtils.instance.Payment(paymentTypeEntity, paymentCallback));
	}
	#endregion // private method

	public bool PopupClosed
	{
		get
		{
			return this.popupClosed;
		}
		set
		{
			this.popupClosed = value;
		}
	}

	protected void _SetActive(GameObject gameObject, bool setActive)
	{
		// Null-tolerant and only changes the active state when it differs, so optional references
		// can be passed in without checks.
		if (gameObject != null)
		{
			if (setActive)
			{
				if (!gameObject.activeSelf)
				{
					gameObject.SetActive(true);
				}
			}
			else if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}

	private void ShowPrice()
	{
		// The invariant culture always gives '.' as the decimal point, which the loop below
		// depends on. Every other character must be a digit for int.Parse to succeed.
		char[] priceCharArr = paymentTypeEntity.USD.ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
		var priceNumberObjList = new List<GameObject>();

		// 복사 원본 오브젝트 비활성화
		buyPriceImage.transform.GetChild (0).gameObject.SetActive (false);
		this._SetActive(buyPriceNumberImage.gameObject, false);
		// 생성했던 숫자 지우기
		if (buyPriceImage.transform.childCount > 1) {
			for (int i = 1; i < buyPriceImage.transform.childCount; i++) {
				// Unity delays Destroy until the end of the frame, so the child count and indexes
				// stay the same during this loop.
				Destroy (buyPriceImage.transform.GetChild (i).gameObject);
				buyPriceImage.transform.GetChild (i).transform.DetachChildren ();
			}
		}

		int totalWidth = 0;
		int charWidth = 22;
		int charHeight = 35;

		GameObject copyedObject = null;
		foreach (char c in priceCharArr)
		{
			int charPosition = 0;
			if (!c.Equals('.'))
			{
				// A digit picks the sprite at its own index, so '7' uses priceSpriteArr[7]. The
				// point uses the last sprite in the array.
				charPosition = int.Parse(c.ToString());
			}
			else
			{
				charPosition = CharacterView.instance.priceSpriteArr.Length - 1;
			}
			// The source object is inactive, so each copy starts hidden and is shown only after it
			// has been placed.
			copyedObject = GameObject.Instantiate(buyPriceNumberImage.gameObject) as GameObject;
			copyedObject.GetComponent<Image>().sprite = CharacterView.instance.priceSpriteArr[charPosition];

			copyedObject.transform.SetParent(buyPriceImage.transform);
			// Scale is reset after SetParent, because keeping the world position can change the
			// local scale.
			copyedObject.transform.localScale = new Vector3(1f, 1f, 1f);
			copyedObject.transform.localPosition = new Vector3(0, 1, 0);
			copyedObject.SetActive(true);
			if (!c.Equals('.'))
			{
				totalWidth += charWidth;
				copyedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(charWidth, charHeight);
			}
			else
			{
				// The point is half as wide as a digit: 22 / 2 = 11.
				totalWidth += charWidth / 2;
				copyedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(charWidth / 2, charHeight);
			}

			priceNumberObjList.Add(copyedObject);
		}

		// Characters are laid out from left to right, with the first one centred at x = 70.
		float startX = 70;
		LogManager.D("startX : " + startX);

		int beforeCharWidth = 0;
		foreach (GameObject obj in priceNumberObjList)
		{
			if (beforeCharWidth > 0)
			{
				// Each step is half this character's width plus half the previous one (both
				// truncated to whole numbers). For "4.99": '4' sits at 70, '.' at 70 + 5 + 11 =
				// 86, '9' at 86 + 11 + 5 = 102 and the last '9' at 124.
				startX += (int)(obj.GetComponent<RectTransform>().sizeDelta.x / 2) + (beforeCharWidth / 2);
			}
			obj.transform.localPosition = new Vector3(startX, 1, 0);
			beforeCharWidth = (int)(obj.GetComponent<RectTransform>().sizeDelta.x);
		}
	}
}
