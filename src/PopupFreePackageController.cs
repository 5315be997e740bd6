/*
 * Runs the free-package offer: it shows the first event product for this platform and the
 * free-open package and buys it on request. OnEnable reloads the product list, starts
 * PaymentUtils, wires the buttons and binds the texts. ShowDataBinding binds from the list loaded
 * on the previous show and hides the progress indicator before activating. A successful purchase
 * hands the product to the shop bonus popup, together with a callback that closes this popup.
 * OnDisable reverses the PaymentUtils init and the listeners and fires onFinishPopup, so every way
 * of closing ends in that callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupFreePackageController : MonoBehaviour
{
    public Text txtPaymentCoins;
    public Text txtPercentVideoBonus;
    public Text txtPaymentTotalCoins;
    public Text txtPaymentAmount;
    public Button btnBuyCoins;
    public Button btnClose;

    public PopupShopBonusController popupShopBonusController;

    private Action onFinishPopup;
    
    private PaymentTypeEntity selectedPaymentTypeEntity;

    private List<PaymentTypeEntity> productList;

    public void ShowDataBinding(Action onFinishPopup) {
        this.onFinishPopup = onFinishPopup;

        SetDataBinding();

        ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_FREE_PACKAGE_PAYMENT.ToString());

        this.gameObject.SetActive(true);
    }

    private void SetDataBinding() {
        try {
            // With no products there is nothing to bind, so the popup hides itself instead; the
            // first entry is always the one offered.
            if (productList == null || productList.Count < 1) {
                this.gameObject.SetActive(false);
                return;
            }

            selectedPaymentTypeEntity = productList[0];

            LogManager.D("entity : " + selectedPaymentTypeEntity.ToString());

            if (txtPaymentCoins != null) {
                txtPaymentCoins.text = selectedPaymentTypeEntity.coins.ToString("N0");
            }
            if (txtPercentVideoBonus != null) {
                txtPercentVideoBonus.text = string.Format("{0}%", selectedPaymentTypeEntity.videoBonus.ToString("N0"));
            }
            if (txtPaymentTotalCoins != null) {
                // The total adds videoBonus as a percentage of the coins: 10,000 coins with a
                // bonus of 20 shows 12,000.
                txtPaymentTotalCoins.text = (selectedPaymentTypeEntity.coins + (selectedPaymentTypeEntity.coins * selectedPaymentTypeEntity.videoBonus / 100)).ToString("N0");
            }
            if (txtPaymentAmount != null) {
                txtPaymentAmount.text = string.Format("$ {0}", selectedPaymentTypeEntity.USD);
            }
        }
        catch (Exception e) {
            LogManager.D("SetDataBinding, e : " + e.ToString());
        }
    }

    public void OnEnable() {

        // The list is fetched again on each enable, so it follows the current platform and package
        // id.
        productList = LocalDataService.GetInstance().GetPaymentTypeEntityList(BuildSettings.platformTypeID, EnumPaymentType.Event, BuildSettings.instance.PackageTypeID_FreeOpen);

        if (PaymentUtils.instance != null) {
            PaymentUtils.instance.Init();
        }

        _initAddListener();

        SetDataBinding();
    }

    public void OnDisable() {
        if (PaymentUtils.instance != null) {
            PaymentUtils.instance.UnInit();
        }

        // Runs for the close button, for the empty-list case and for the shop bonus popup's end
        // callback alike.
        if (onFinishPopup != null) {
            onFinishPopup();
        }

        _removeListener();
    }

    protected void _initAddListener() {

        btnBuyCoins.onClick.AddListener(() => {
            // 결제 요청 처리
            CompleteCallback callback = new CompleteCallback();
            callback.SetParseCallback(delegate (int returnCode, object obj) {
                if (returnCode == CompleteCallback.OK) {
                    if (popupShopBonusController != null) {
                        // PopupShopBonusController calls this action from its OnDisable, so
                        // closing the bonus popup also closes this offer.
                        popupShopBonusController.SetPaymentModel(selectedPaymentTypeEntity, ()=> {
                            // 팝업을 닫자~
                            this.gameObject.SetActive(false);
                        });
                        popupShopBonusController.gameObject.SetActive(true);
                    }
                }
                else {
                    // A failed reply shows its object's text as an alert only if that text is
                    // non-empty; otherwise nothing is shown.
                    string message = (obj == null || string.IsNullOrEmpty(obj.ToString()) ? string.Empty : obj.ToString());

                    if (!string.IsNullOrEmpty(message)) {
                        // The empty click handler means the alert only needs to be dismissed.
                        AlertUtils.instance.SetAlertOnClickCallback(message, delegate (int index, object obj2) {

                        });
                        AlertUtils.instance.Show();
                    }
                }
            });

            StartCoroutine(PaymentUtils.instance.Payment(selectedPaymentTypeEntity, callback));
        });

        btnClose.onClick.AddListener(() => this.gameObject.SetActive(false));
    }

    private void _removeListener() {
        btnBuyCoins.onClick.RemoveAllListeners();
        btnClose.onClick.RemoveAllListeners();
    }
}
