/*
 * Shows a purchase offer for a single priced item and runs its payment. Show stores the
 * PaymentTypeEntity and enables the popup. OnEnable then wires the buy and close listeners,
 * initialises PaymentUtils and builds the price out of digit sprites, and OnDisable removes the
 * listeners and undoes the PaymentUtils setup. A buy click starts the PaymentUtils payment
 * coroutine with a callback. On success that callback hands the entity to a shop bonus popup,
 * which is given the action that closes this one; on failure it shows any returned message in an
 * alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// 코인이 부족할 때 상품 구매를 권하는 팝업.
/// </summary>
public class NotEnoughCoinsPopupView : ZFSingletonMonoBehaviour<NotEnoughCoinsPopupView> {
    #region Public property
    /// <summary>
    /// 팝업의 검은 뒷배경.
    /// </summary>
    public GameObject blackBase;
    /// <summary>
    /// 팝업의 배경 등.
    /// </summary>
    public GameObject bgGameObject;

    /// <summary>
    /// 구매 버튼
    /// </summary>
    public Button buyButton;

    /// <summary>
    /// 구매 버튼 이미지.
    /// </summary>
    public Image buyImage;

    /// <summary>
    /// 구매 가격 표시해줄 이미지.
    /// </summary>
    public Image buyPriceImage;

    /// <summary>
    /// 구매 가격 숫자 이미지.
    /// </summary>
    public Image buyPriceNumberImage;

    /// <summary>
    /// 구매 가격 표시 스프라이트 리스트.
    /// </summary>
    public Sprite[] priceSpriteArr = null;

    /// <summary>
    /// 닫기 버튼.
    /// </summary>
    public Button closeButton;
    #endregion

    #region Private member variable
    /// <summary>
    /// 구매 성공 후 보여줄 상점 보너스 팝업 컨트롤러.
    /// </summary>
    private PopupShopBonusController popupShopBonusController;
    /// <summary>
    /// 현재 팝업에서 선택한 가격 아이템 모델.
    /// </summary>
    private PaymentTypeEntity paymentTypeEntity;
    #endregion

    /// <summary>
    /// Starts true and follows the enable cycle: OnEnable sets it false and OnDisable sets it true.
    /// The public setter can override it between those calls.
    /// </summary>
    private bool popupClosed = true;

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

    #region Override function
    /// <summary>
    /// Makes the close button visible once at start-up. Listeners are not added here; they are
    /// added on every enable instead.
    /// </summary>
    public override IEnumerator Initialize()
    {
        if(this.closeButton != null)
        {
            _SetActive(closeButton.gameObject, true);
        }

        yield break;
    }

    public void OnEnable()
    {
        LogManager.D ("OnEnable");
        // The shop bonus controller is looked up only on the first enable and then kept. If none
        // is found, a successful purchase skips the whole success branch, so the bonus popup does
        // not open and this popup does not close.
        if(popupShopBonusController == null)
        {
            popupShopBonusController = CommonUtils<PopupShopBonusController>.FindOneFromAllObject();
        }

        this.popupClosed = false;
        _SetActive(blackBase, true);
        _InitializeButtons();
        // ShowPrice reads paymentTypeEntity, so Show must store the entity before the object is
        // enabled; otherwise the price shown is the one from the previously stored entity.
        ShowPrice();
    }

    public void OnDisable()
    {
        this.popupClosed = true;
        _SetActive(blackBase, false);
        // Removing all listeners here pairs with the AddListener calls made on enable. Without it,
        // each reopening would add another listener and a single click would start several
        // payments.
        _DestroyButtons();
    }
    #endregion

    /// <summary>
    /// Sets only what is visible: the buy button and price area are switched on and the plain buy
    /// image is switched off.
    /// </summary>
    public void Show(PaymentTypeEntity paymentTypeEntity)
    {
        this.paymentTypeEntity = paymentTypeEntity;

        LogManager.D("Show, PaymentTypeEntity : " + paymentTypeEntity.ToString());

        _SetActive(this.gameObject, true);

        if(buyButton != null)
        {
            _SetActive(this.buyButton.gameObject, true);
        }

        if(this.buyImage != null)
        {
            _SetActive(this.buyImage.gameObject, false);
        }

        if(this.buyPriceImage != null)
        {
            _SetActive(this.buyPriceImage.gameObject, true);
        }
    }

    /// <summary>
    /// 버튼에 대한 리스너 등록을 하는 함수.
    /// </summary>
    private void _InitializeButtons()
    {
        if(buyButton != null)
        {
            this.buyButton.interactable = true;
            this.buyButton.onClick.AddListener(() =>{
                // The buy button is turned off right after the purchase starts, so a second click
                // cannot start another payment. The callback never turns it back on; only the next
                // enable does.
                this.BuyProduct ();
                this.buyButton.interactable = false;
            });
        }

        if(this.closeButton != null)
        {
            this.closeButton.interactable = true;
            // The close listener only switches this popup's object off. The listener and
            // PaymentUtils cleanup happens in OnDisable.
            this.closeButton.onClick.AddListener(() =>{
                this.closeButton.interactable = false;
                _SetActive(this.gameObject, false);
            });
        }

        if(PaymentUtils.instance != null)
        {
            PaymentUtils.instance.Init();
        }
    }

    /// <summary>
    /// 버튼 리스너 등록을 해제하는 함수.
    /// </summary>
    private void _DestroyButtons()
    {
        if(buyButton != null)
        {
            this.buyButton.onClick.RemoveAllListeners();
        }

        if(closeButton != null)
        {
            this.closeButton.onClick.RemoveAllListeners();
        }

        if(PaymentUtils.instance != null)
        {
            PaymentUtils.instance.UnInit();
        }
    }

    private void ShowPrice()
    {
        // The price is drawn char by char from its invariant ToString form, whatever the device's
        // culture: digits index priceSpriteArr directly, and '.' uses the last sprite, so the array
        // must hold sprites 0 to 9 with the dot last.
        char[] chArr = this.paymentTypeEntity.USD.ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();

        List<GameObject> numberGoList = new List<GameObject>();

        if(buyPriceImage != null && buyPriceImage.transform.childCount > 0)
        {
            this.buyPriceImage.transform.GetChild(0).gameObject.SetActive(false);
        }

        // The number template is kept hidden and serves only as the source for Instantiate; each
        // clone is switched on by itself below.
        _SetActive(this.buyPriceNumberImage.gameObject, false);

        // Child 0 is the template's slot and is only hidden; digits left from an earlier showing
        // are destroyed.
        if(buyPriceImage.transform.childCount > 1)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
            // while this loop runs and every old digit from index 1 up is visited.
            for(int i = 1; i < buyPriceImage.transform.childCount; i++)
            {
                Destroy(buyPriceImage.transform.GetChild(i).gameObject);
                buyPriceImage.transform.GetChild(i).transform.DetachChildren();
            }
        }

        int totalWidth = 0;
        int width = 22;
        int height = 35;

        GameObject priceNumberGo = null;

        // Any character other than a digit or '.' makes int.Parse throw, so the invariant text of
        // the USD value must contain only those characters.
        foreach(char ch in chArr)
        {
            int spriteIndex = 0;

            if(ch.Equals('.'))
            {
                spriteIndex = this.priceSpriteArr.Length - 1;
            }
            else
            {
                spriteIndex = int.Parse(ch.ToString());
            }

            priceNumberGo = GameObject.Instantiate(this.buyPriceNumberImage.gameObject) as GameObject;
            priceNumberGo.GetComponent<Image>().sprite = this.priceSpriteArr[spriteIndex];
            priceNumberGo.transform.SetParent(buyPriceImage.transform) ;
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the scale is set back to 1 after parenting.
            priceNumberGo.transform.localScale = new Vector3 (1,1,1);
            priceNumberGo.transform.localPosition = new Vector3(0f, 1f, 0f);
            priceNumberGo.SetActive(true);

            // A digit is 22 by 35 units and the dot is half as wide, 11, so the dot sits closer to
            // its neighbours.
            if(!ch.Equals('.'))
            {
                totalWidth += width;
                priceNumberGo.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            }
            else
            {
                totalWidth += width / 2;
                priceNumberGo.GetComponent<RectTransform>().sizeDelta = new Vector2(width / 2, height);
            }

            numberGoList.Add(priceNumberGo);
        }

        float startX = 70;
        LogManager.D("startX : " + startX);

        int prevWidth = 0;
        // Each centre lies half the current width plus half the previous width past the previous
        // centre, starting at 70. For 4.99 the widths are 22, 11, 22 and 22, giving centres at 70,
        // 86 (70 + 5 + 11), 102 (86 + 11 + 5) and 124 (102 + 11 + 11).
        foreach(GameObject numberGo in numberGoList)
        {
            if(prevWidth > 0)
            {
                startX += (int)(numberGo.GetComponent<RectTransform>().sizeDelta.x / 2) + (prevWidth/2);
            }

            numberGo.transform.localPosition = new Vector3(startX, 1f, 0f);
            prevWidth = (int)numberGo.GetComponent<RectTransform>().sizeDelta.x;
        }
    }

    /// <summary>
    /// 버튼 눌러 상품 구입하기.
    /// </summary>
    private void BuyProduct()
    {
        LogManager.D ("BuyProduct");
        CompleteCallback completeCallback = new CompleteCallback();
        // Runs when the payment reports a result. It first hides the progress background on
        // Android and iOS, matching the ShowBackground call made before the payment starts.
        completeCallback.SetParseCallback((returnCode, obj) =>
        {
            if(BuildSettings.platformTypeID == EnumPlatformType.Android || BuildSettings.platformTypeID == EnumPlatformType.IOS)
            {
                if(ProgressUtils.instance != null)  { ProgressUtils.instance.HideBackground(); }
            }

            if(returnCode == CompleteCallback.OK)
            {
                LogManager.D("Product.onClick");

                if(this.popupShopBonusController != null)
                {
                    // On success this popup is not closed here. It is switched off by the action
                    // passed to the bonus controller, and that controller is then switched on.
                    popupShopBonusController.SetPaymentModel(this.paymentTypeEntity, ()=>
                    {
                        _SetActive(this.gameObject, false);
                    });
                    this.popupShopBonusController.gameObject.SetActive(true);
                }
            }
            else
            {
                // A null result, or one whose text is empty, produces no alert. Otherwise its
                // ToString text is shown with a click handler that does nothing.
                string message = obj == null || string.IsNullOrEmpty(obj.ToString()) ? string.Empty : obj.ToString();

                if(!string.IsNullOrEmpty(message) )
                {
                    AlertUtils.instance.SetAlertOnClickCallback(message, (index, alertObj) => {});
                    AlertUtils.instance.Show();
                }
            }
        });

        if(BuildSettings.platformTypeID == EnumPlatformType.Android || BuildSettings.platformTypeID == EnumPlatformType.IOS)
        {
            if(ProgressUtils.instance != null)  { ProgressUtils.instance.ShowBackground(); }
        }

        // Unity stops coroutines started on a component when its GameObject is deactivated, so
        // closing the popup while the payment runs also stops this payment coroutine.
        StartCoroutine(PaymentUtils.instance.Payment(this.paymentTypeEntity, completeCallback));
    }
}
