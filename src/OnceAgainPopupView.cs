/*
 * Offers a paid extra spin and runs its payment. Show stores the PaymentTypeEntity and popup type,
 * enables the popup, and then sets the buy parts through the method chosen by the type. OnEnable
 * wires the buy and close listeners, initialises PaymentUtils and draws the price from digit
 * sprites, while OnDisable removes the listeners and undoes the PaymentUtils setup. When a payment
 * succeeds, the popup switches itself off and sets UserController.instance.SpinOnceAgainByPaid;
 * when it fails, any returned message is shown in an alert. PopupClosed follows the enable cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// 한 번 더 스핀할 기회를 구매하는 팝업.
/// </summary>
public class OnceAgainPopupView : ZFSingletonMonoBehaviour<OnceAgainPopupView> {
    #region Type define
    /// <summary>
    /// NOTHING is 0 and UNDER_BIG_WIN takes 1 implicitly. Show picks the visibility method by this
    /// value, and a value outside these two cases leaves the buy parts as they were.
    /// </summary>
    public enum POPUP_TYPE
    {
        //아무 것도 상관 없는 팝업
        NOTHING = 0,
        //빅 윈보다 작은 경우
        UNDER_BIG_WIN
    }
    #endregion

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
    /// 지금 팝업 타입.
    /// </summary>
    private POPUP_TYPE currentPopupType;

    /// <summary>
    /// 현재 팝업에서 선택한 가격 아이템 모델.
    /// </summary>
    private PaymentTypeEntity paymentTypeEntity;
    #endregion

    /// <summary>
    /// Starts true. OnEnable sets it false and OnDisable sets it true, and the setter lets callers
    /// change it in between.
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
    /// Only the close button is made visible at start-up; button listeners are added on each enable
    /// instead.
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

        this.popupClosed = false;
        _SetActive(blackBase, true);
        _InitializeButtons();
        // ShowPrice reads paymentTypeEntity, which Show stores before enabling the object, so the
        // price drawn matches the entity passed in.
        ShowPrice();
    }

    public void OnDisable()
    {
        this.popupClosed = true;
        _SetActive(blackBase, false);
        // RemoveAllListeners balances the AddListener calls made on enable. Without it, repeated
        // openings would stack listeners and one click would start several payments.
        _DestroyButtons();
    }
    #endregion

    public void Show(PaymentTypeEntity paymentTypeEntity, OnceAgainPopupView.POPUP_TYPE type)
    {
        this.paymentTypeEntity = paymentTypeEntity;
        this.currentPopupType = type;

        _SetActive(this.gameObject, true);

        switch(type)
        {
        case OnceAgainPopupView.POPUP_TYPE.NOTHING:
            ShowNothingPopup();
            break;

        case OnceAgainPopupView.POPUP_TYPE.UNDER_BIG_WIN:
            ShowUnderBigWinPopup();
            break;
        }
    }

    /// <summary>
    /// Sets the same visibility as ShowUnderBigWinPopup: the buy button and price area are switched
    /// on and the plain buy image is switched off.
    /// </summary>
    private void ShowNothingPopup()
    {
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

    private void ShowUnderBigWinPopup()
    {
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

    private void ShowPrice()
    {
        // Same digit layout as the coin popup: the invariant form's digits index sprites 0 to 9 and
        // '.' takes the last sprite.
        char[] chArr = this.paymentTypeEntity.USD.ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
        List<GameObject> numberGoList = new List<GameObject>();
        // Child 0 of the price image is hidden but kept. The digit clones are added after it and
        // are the only children that get destroyed.
        this.buyPriceImage.transform.GetChild(0).gameObject.SetActive(false);
        _SetActive(this.buyPriceNumberImage.gameObject, false);

        if(buyPriceImage.transform.childCount > 1)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
            // during this loop and every old digit from index 1 up is visited.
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

        // The invariant text of the USD value is drawn char by char. Digits index priceSpriteArr
        // directly and '.' uses its last sprite. Any other character makes int.Parse throw.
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
            // SetParent keeps the world transform by default, which can alter the local scale, so
            // the scale is reset to 1 after parenting.
            priceNumberGo.transform.localScale = new Vector3 (1,1,1);
            priceNumberGo.transform.localPosition = new Vector3(0f, 1f, 0f);
            priceNumberGo.SetActive(true);

            // A digit gets a 22 by 35 box and the dot half that width, 11, so the dot sits tighter
            // between its neighbours.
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
        // Each centre is half the current width plus half the previous width beyond the previous
        // centre, starting at 70. For 19.99 the widths are 22, 22, 11, 22 and 22, so the centres
        // fall at 70, 92, 108, 124 and 146.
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
    /// 버튼에 대한 리스너 등록을 하는 함수.
    /// </summary>
    private void _InitializeButtons()
    {
        if(buyButton != null)
        {
            this.buyButton.interactable = true;
            // The buy button is disabled right after the purchase starts, so a second click cannot
            // start another payment. Only the next enable makes it interactable again.
            this.buyButton.onClick.AddListener(() =>{
                this.BuyProduct ();
                this.buyButton.interactable = false;
            });
        }

        if(this.closeButton != null)
        {
            this.closeButton.interactable = true;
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

    /// <summary>
    /// 버튼 눌러 상품 구입하기.
    /// </summary>
    private void BuyProduct()
    {
        LogManager.D ("BuyProduct");
        CompleteCallback completeCallback = new CompleteCallback();
        // Runs when the payment coroutine reports a result. Whatever the outcome, it first hides
        // the progress background that was shown for Android and iOS before the payment.
        completeCallback.SetParseCallback((returnCode, obj) =>
            {
                if(BuildSettings.platformTypeID == EnumPlatformType.Android || BuildSettings.platformTypeID == EnumPlatformType.IOS)
                {
                    if(ProgressUtils.instance != null)  { ProgressUtils.instance.HideBackground(); }
                }

                if(returnCode == CompleteCallback.OK)
                {
                    LogManager.D("Product.onClick");

                    // The popup is switched off before the flag is set. Setting
                    // SpinOnceAgainByPaid is this popup's only output of a successful purchase.
                    _SetActive(this.gameObject, false);

                    UserController.instance.SpinOnceAgainByPaid = true;
                }
                else
                {
                    // A null result, or one with empty text, shows no alert. Otherwise its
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
        // closing this popup during the payment also stops this coroutine.
        StartCoroutine(PaymentUtils.instance.Payment(this.paymentTypeEntity, completeCallback));
    }
}
