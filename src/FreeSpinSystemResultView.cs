/*
 * Shows the free-spin result popup with the total spin count as a number sprite and the total
 * coins as text, and hides it when OK is pressed. ShowResult fills in the values, then activates
 * the object, which runs OnEnable to show the dark backdrop and wire up the button. Close
 * deactivates the object, which runs OnDisable to undo that. Show and close each raise a static
 * event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ALVETRO.Core.Singleton;

public class FreeSpinSystemResultView : ZFSingletonMonoBehaviour<FreeSpinSystemResultView>  {

    public Button okButton;

    public Image totalWinCountImage;
    public Sprite[] numberSpriteForWinCount;
    public Text totalWinCoinsText;
    public Text totalWinCoinsShadowText;
    public GameObject blackBaseGameObject;

    public static event Action OnShowFreeSpinResult;
    public static event Action OnCloseFreeSpinResult;

    public override IEnumerator Initialize()
    {
        yield break;
    }

    /// <summary>
    /// OnDisable clears all listeners, so each time the popup is enabled the button has exactly one
    /// click handler.
    /// </summary>
    public void OnEnable()
    {
        if(blackBaseGameObject != null)
        {
            blackBaseGameObject.SetActive(true);
        }
        if (okButton != null)
        {
            okButton.interactable = true;
            okButton.onClick.AddListener(() =>
            {
                // Turning off the button first blocks a second click while the popup is closing.
                okButton.interactable = false;
                Close();
            });
        }
    }

    public void OnDisable()
    {
        if (blackBaseGameObject != null)
        {
            blackBaseGameObject.SetActive(false);
        }

        if (okButton != null)
        {
            okButton.onClick.RemoveAllListeners();
        }
    }

    public void ShowResult(long totalCoins, FreeSpinEntity freeSpinEntity)
    {
        SetTotalWinCount(freeSpinEntity.TotalFreeSpinCount);
        SetTotalCoins(totalCoins);

        // Values are set before activation, so they are already in place on the first frame the
        // popup is shown.
        gameObject.SetActive(true);

        if (OnShowFreeSpinResult != null)
        {
            OnShowFreeSpinResult();
        }
    }

    public void Close()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        // The close event fires even if the popup was already hidden.
        if (OnCloseFreeSpinResult != null)
        {
            OnCloseFreeSpinResult();
        }
    }

    void SetTotalWinCount(int count)
    {
        // The count is used directly as an index into the sprite array. With 10 sprites, counts 0
        // to 9 are shown, and a count of 10 leaves the previous sprite in place.
        if(totalWinCountImage != null && numberSpriteForWinCount.Length > count)
        {
            totalWinCountImage.sprite = numberSpriteForWinCount[count];
        }
    }

    void SetTotalCoins(long totalCoins)
    {
        if (totalWinCoinsText != null)
        {
            totalWinCoinsText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
        }
        if (totalWinCoinsShadowText != null)
        {
            totalWinCoinsShadowText.text = "$ " + FormatUtils.GetNumberMK(totalCoins);
        }
    }
}
