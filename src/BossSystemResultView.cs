/*
 * Popup for the boss round result, showing the win count as a number sprite and the total coins as
 * text. ShowBossSystemResult fills both values, activates the object and raises OnShowBossResult.
 * The OK button or a direct Close hides it and raises OnCloseBossResult. OnEnable adds the OK
 * listener and OnDisable removes it, so listeners do not pile up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class BossSystemResultView : ZFSingletonMonoBehaviour<BossSystemResultView> {

	public static event Action OnShowBossResult;
	public static event Action OnCloseBossResult;

    public Button okButton;

    public Image totalWinCountImage;
    public Sprite[] numberSpriteForWinCount;

    public Text totalWinCoinsText;
	public Text totalWinCoinsShadowText;

	public GameObject blackBaseGameObject;

	public override IEnumerator Initialize() {
		yield break;
	}

	public void OnEnable() {
		
		if(blackBaseGameObject != null) {
			blackBaseGameObject.SetActive(true);
		}
		
		if(okButton != null) {
			okButton.interactable = true;
			
			okButton.onClick.AddListener(() => {
				
				// Disabled first so a second tap cannot close twice.
				okButton.interactable = false;

                Close();
			});
		}
	}

	public void OnDisable() {

		if(blackBaseGameObject != null) {
			blackBaseGameObject.SetActive(false);
		}

		if(okButton != null)
			okButton.onClick.RemoveAllListeners();
	}

	public void ShowBossSystemResult(long totalCoins, ReelStripRateModel reelStripRateModel) {

		// 토탈 Win
		SetTotalWinCount(reelStripRateModel.RandomKeepCount);

		// 토탈 코인
		SetTotalCoins(totalCoins);

		this.gameObject.SetActive(true);

		if(OnShowBossResult != null) {
			OnShowBossResult();
		}
	}

	public void Close()
    {
        // The close event fires even when the popup is already hidden.
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }

        if (OnCloseBossResult != null) {
            OnCloseBossResult();
        }
	}

    private void SetTotalWinCount(int count) {

        // The count indexes the sprite array. For example, RandomKeepCount 3 with ten sprites
        // picks element 3, while a count at or above the array length keeps the previous sprite.
        if(totalWinCountImage != null && numberSpriteForWinCount.Length > count) {
            totalWinCountImage.sprite = numberSpriteForWinCount[count];
        }
    }

	private void SetTotalCoins(long totalCoins) {

		if(totalWinCoinsText != null) {
			totalWinCoinsText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
		}

		if(totalWinCoinsShadowText != null) {
			totalWinCoinsShadowText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
		}
	}
}
