/*
 * Runs the lobby shop popup, a singleton that sells one event product for 9.99. OnEnable shows the
 * dark backdrop, starts PaymentUtils, wires the buttons and asks CommonService for the product.
 * When the reply arrives, the entity is stored and the coin texts and a price built from sprites
 * are bound. ShowDataBinding only stores the finish callback, hides the progress indicator and
 * activates the object. Buying and failure alerts work like the free-package popup. OnDisable
 * hides the backdrop, reverses the init, fires onFinishPopup and removes the listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupLobbyShopController : ZFSingletonMonoBehaviour<PopupLobbyShopController>
{
    public GameObject blackBase;
    public Text txtPaymentCoins;
    public Text txtPercentVideoBonus;
    public Text txtPaymentTotalCoins;
    public Text txtPaymentAmount;
    public Button btnBuyCoins;
    public Button btnClose;
    public Image buyImage;
    public Image buyPriceImage;
    public Image buyPriceNumberImage;

    public PopupShopBonusController popupShopBonusController;

    private Action onFinishPopup;
    private PaymentTypeEntity paymentTypeEntity;
    
    
    /// <summary>
    /// The close button is made active on initialization; the coroutine ends at once.
    /// </summary>
    public override System.Collections.IEnumerator Initialize()
    {
        if (btnClose != null)
        {
            _SetActive(btnClose.gameObject, true);
        }
        yield break;
    }
    
    public void ShowDataBinding(Action onFinishPopup) {
        this.onFinishPopup = onFinishPopup;

        ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_LOBBY_SHOP_PAYMENT.ToString());

        this.gameObject.SetActive(true);
    }

    private void SetDataBinding() {
        try {
            // The entity is logged as "null" when unset; ShowPrice would then throw, and the catch
            // below logs the exception.
            LogManager.D("entity : " + (paymentTypeEntity == null ? "null" : paymentTypeEntity.ToString()));

            ShowPrice();
            
            if (txtPaymentCoins != null) {
                txtPaymentCoins.text = paymentTypeEntity.coins.ToString("N0");
            }
            if (txtPercentVideoBonus != null) {
                txtPercentVideoBonus.text = string.Format("{0}%", paymentTypeEntity.videoBonus.ToString("N0"));
            }
            if (txtPaymentTotalCoins != null) {
                // The total is coins plus videoBonus percent of them: 10,000 coins at 20 shows
                // 12,000.
                txtPaymentTotalCoins.text = (paymentTypeEntity.coins + (paymentTypeEntity.coins * paymentTypeEntity.videoBonus / 100)).ToString("N0");
            }
            if (txtPaymentAmount != null) {
                txtPaymentAmount.text = string.Format("$ {0}", paymentTypeEntity.USD);
            }
        }
        catch (Exception e) {
            LogManager.D("SetDataBinding, e : " + e.ToString());
        }
    }

    public void OnEnable() {
        if(blackBase != null)
        {
            blackBase.SetActive(true);
        }

        // This amount is passed to GetCodePaymentType as the price of the product to fetch.
        float amount = 9.99f;

        CompleteCallback callback = new CompleteCallback();
        // Binding waits for the server reply; until then paymentTypeEntity may be null and Buy
        // does nothing.
        callback.SetParseCallback(delegate (int returnCode, object obj) {
            paymentTypeEntity = (PaymentTypeEntity)obj;
            LogManager.D("paymentTypeEntity : " + paymentTypeEntity.ToString());
            SetDataBinding();
        });

        StartCoroutine(CommonService.instance.GetCodePaymentType(BuildSettings.platformTypeID, EnumPaymentType.Event, amount, callback));

        if (PaymentUtils.instance != null) {
            PaymentUtils.instance.Init();
        }

        _initAddListener();
    }

    public void OnDisable() {
        if(blackBase != null)
        {
            blackBase.SetActive(false);
        }
        
        if (PaymentUtils.instance != null) {
            PaymentUtils.instance.UnInit();
        }

        if (onFinishPopup != null) {
            onFinishPopup();
        }

        _removeListener();
    }

    protected void _initAddListener() {

        btnBuyCoins.onClick.AddListener(() => {
            // Clicks before the server reply do nothing rather than pay with no product.
            if (paymentTypeEntity == null) {
                return;
            }
            // 결제 요청 처리
            CompleteCallback callback = new CompleteCallback();
            callback.SetParseCallback(delegate (int returnCode, object obj) {
                if (returnCode == CompleteCallback.OK) {
                    if (popupShopBonusController != null) {
                        popupShopBonusController.SetPaymentModel(paymentTypeEntity, ()=> {
                            // 팝업을 닫자~
                            this.gameObject.SetActive(false);
                        });
                        popupShopBonusController.gameObject.SetActive(true);
                    }
                }
                else {
                    string message = (obj == null || string.IsNullOrEmpty(obj.ToString()) ? string.Empty : obj.ToString());

                    if (!string.IsNullOrEmpty(message)) {
                        AlertUtils.instance.SetAlertOnClickCallback(message, delegate (int index, object obj2) {

                        });
                        AlertUtils.instance.Show();
                    }
                }
            });

            // On success, the shop bonus popup's end callback closes this popup and so runs
            // OnDisable.
            StartCoroutine(PaymentUtils.instance.Payment(paymentTypeEntity, callback));
        });

        btnClose.onClick.AddListener(() => this.gameObject.SetActive(false));
    }

    private void _removeListener() {
        btnBuyCoins.onClick.RemoveAllListeners();
        btnClose.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Builds the price from digit sprites, one cloned image per character of USD in its invariant form.
    /// </summary>
    private void ShowPrice()
    {
        // Invariant culture keeps the decimal separator as '.', which the loop matches: 9.99 gives
        // '9', '.', '9', '9'. Any character that is neither a digit nor '.' makes int.Parse throw.
        char[] priceCharArr = paymentTypeEntity.USD.ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
        List<GameObject> priceObjList = new List<GameObject>();

        // The first child and the template are hidden so only the clones appear; clones from
        // earlier shows are destroyed and their children detached.
        buyPriceImage.transform.GetChild(0).gameObject.SetActive(false);
        // The template stays hidden and each clone is activated on its own, so only the clones
        // appear.
        _SetActive( buyPriceNumberImage.gameObject, false);

        if (buyPriceImage.transform.childCount > 1)
        {
            // The loop starts at 1 to keep the first child. Destroy takes effect at the end of the
            // frame, so child indices do not shift while it runs.
            for (int i = 1; i < buyPriceImage.transform.childCount; i++)
            {
                Destroy(buyPriceImage.transform.GetChild(i).gameObject);
                buyPriceImage.transform.GetChild(i).transform.DetachChildren();
            }
        }

        int totalPriceSize = 0;
        // A digit is 22 wide, a dot half that (11), and both are 35 high.
        int singeleImageSize = 22;
        int imageHeight = 35;

        GameObject priceNumberObj = null;

        foreach (char c in priceCharArr)
        {
            int spriteIndex = 0;

            //가격 숫자/점 찍힌 이미지 불러오기
            if (!c.Equals('.'))
            {
                // A digit character maps straight to sprite index 0–9; a dot uses the last sprite
                // in priceSpriteArr.
                spriteIndex = int.Parse(c.ToString());
            }
            else
            {
                spriteIndex = CharacterView.instance.priceSpriteArr.Length - 1;
            }

            priceNumberObj = Instantiate(buyPriceNumberImage.gameObject);
            priceNumberObj.GetComponent<Image>().sprite = CharacterView.instance.priceSpriteArr[spriteIndex];

            //부모 설정
            priceNumberObj.transform.SetParent(buyPriceImage.transform);
            priceNumberObj.transform.localScale = new Vector3(1f, 1f, 1f);
            // This position is temporary; the layout loop below sets the final x.
            priceNumberObj.transform.localPosition = new Vector3(0, 1, 0);

            priceNumberObj.SetActive(true);

            if (!c.Equals('.'))
            {
                #region ### 숫자 불러오기 ###

                totalPriceSize = totalPriceSize + singeleImageSize;
                priceNumberObj.GetComponent<RectTransform>().sizeDelta = new Vector2(singeleImageSize, imageHeight);
                #endregion
            }
            else
            {
                #region ### 점 불러오기 ###

                totalPriceSize = totalPriceSize + (singeleImageSize / 2);
                priceNumberObj.GetComponent<RectTransform>().sizeDelta = new Vector2((singeleImageSize / 2), imageHeight);
                #endregion
            }

            priceObjList.Add(priceNumberObj);
        }
        
        // Each image is placed by its center, starting at x 70.
        float startX = 70;

        LogManager.D("startX : " + startX);

        int before = 0;
        //이미지 배치
        foreach (GameObject obj in priceObjList)
        {
            if (before > 0)
            {
                // Each center moves right by half its own width plus half the previous width. For
                // 9.99: 70, then 70+5+11=86 for the dot, 86+11+5=102, then 102+11+11=124.
                startX = startX + (int)((obj.GetComponent<RectTransform>().sizeDelta.x) / 2) + ((before) / 2);
            }

            obj.transform.localPosition = new Vector3(startX, 1, 0);
            before = (int)obj.GetComponent<RectTransform>().sizeDelta.x;
        }
    }
    
    
}
