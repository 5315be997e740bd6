/*
 * Shows the outcome of one bonus-game target on a symbol: a miss marker, a coin amount drawn as
 * digit sprites, a single multiplier digit, or only the target burst for a wild.
 * OnEffectBonusGameTarget picks the branch from the effect type. Each branch switches the shared
 * effect objects on or off through the SetActive helpers, and Reset turns all of them off again.
 * Only the wild branch starts StopAnimation, so it is the only one that sets IsPlayingAnimation.
 */
using System.Collections;using System.Collections.Generic;
using UnityEngine;

public class BonusGameResultSymbolEffectView : AbstractSymbolEffectView
{
    public enum BONUS_EFFECT_TYPE
    {
        MISS = 0,
        NUMBER = 1,
        MULTIPLY = 2,
        WILD = 3,
    }

    public GameObject bonusGameTotalWinFrameEffect;
    public GameObject bonusGameTargetNumber;
    public GameObject bonusGameTargetMultiply;
    public GameObject bonusGameTargetMiss;
    public GameObject bonusGameTargetEffectParent;
    public GameObject bonusGameTargetEffectExplosion;
    public GameObject bonusGameTargetEffectSmoke;
    public GameObject bonusGameTargetEffectBeam;

    public override void Initialize()
    {
        EffectOff();
    }

    /// <summary>
    /// number is the coin amount for NUMBER and the multiplier for MULTIPLY; MISS and WILD ignore
    /// it, and values outside the enum fall through to the default case and show nothing.
    /// </summary>
    public void OnEffectBonusGameTarget(BONUS_EFFECT_TYPE type, int number)
    {
        switch (type)
        {
            case BONUS_EFFECT_TYPE.MISS:
                OnEffectMissBonusGameSymbol();
                break;
            case BONUS_EFFECT_TYPE.NUMBER:
                OnEffectNumberBonusGameSymbol(number);
                break;
            case BONUS_EFFECT_TYPE.MULTIPLY:
                OnEffectMultiplyBonusGameSymbol(number);
                break;
            case BONUS_EFFECT_TYPE.WILD:
                OnEffectWildSymbol();
                break;
            default:

                break;
        }
    }

    private void OnEffectWildSymbol()
    {
        SetActiveBonusGameTargetEffect(true);

        // The wild burst lasts for the controller's bonusSymbolEffectPlayTime, which has an
        // initializer of 3 seconds.
        StartCoroutine(StopAnimation(SymbolsEffectController.instance.bonusSymbolEffectPlayTime));
    }

    private void OnEffectMissBonusGameSymbol()
    {
        SetActiveBonusGameTargetEffect(true);
        SetActiveBonusGameTargetMiss(true);

        SetActiveBonusGameTargetMultiply(false);
        SetActiveBonusGameTargetNumber(false);
    }

    private void OnEffectNumberBonusGameSymbol(int coins)
    {

        SetActiveBonusGameTargetEffect(true);
        SetActiveBonusGameTargetMiss(false);

        SetActiveBonusGameTotalWinFrameEffect(true);

        SetActiveBonusGameTargetMultiply(false);
        SetActiveBonusGameTargetNumber(true);

        // The digit slots are the children of bonusGameTargetNumber, in hierarchy order. All of
        // them are hidden first, so a shorter number leaves no digits from an earlier, longer one.
        List<TPHelper> digitViews = new List<TPHelper>();

        for (var i = 0; i < bonusGameTargetNumber.transform.childCount; i++)
        {
            digitViews.Add(bonusGameTargetNumber.transform.GetChild(i).GetComponent<TPHelper>());
        }

        foreach (TPHelper child in digitViews)
        {
            if (child.gameObject.activeSelf)
                child.gameObject.SetActive(false);
        }
        
        // Each decimal digit picks a sprite named BonusNum followed by that digit, on the slot
        // with the same index. For example, 250 sets BonusNum2, BonusNum5 and BonusNum0 on the
        // first three slots. There must be at least as many child slots as digits.
        char[] digits = coins.ToString().ToCharArray();
        for (var i = 0; i < digits.Length; i++)
        {
            digitViews[i].OnTextureChange("BonusNum" + digits[i] + ".png");
            digitViews[i].gameObject.SetActive(true);
        }

        // Centres the digits around x = 0, 28 units apart. The integer division happens before the
        // conversion to float: for 3 digits, 28*2/2 = 28, giving positions -28, 0, 28; for 2
        // digits, 28*1/2 = 14, giving -14 and 14.
        int gap = 28;
        float initPos = (gap * (digits.Length - 1) / 2) * -1;
        
        for (var i = 0; i < digits.Length; i++)
        {
            var child = digitViews[i];
            child.gameObject.transform.localPosition = new Vector3(initPos, child.gameObject.transform.localPosition.y, child.gameObject.transform.localPosition.z);
            initPos += gap;
        }
    }

    private void OnEffectMultiplyBonusGameSymbol(int multiple)
    {
        SetActiveBonusGameTargetEffect(true);
        SetActiveBonusGameTargetMiss(false);
        SetActiveBonusGameTotalWinFrameEffect(true);

        SetActiveBonusGameTargetMultiply(true);
        SetActiveBonusGameTargetNumber(false);

        if (bonusGameTargetMultiply != null)
        {
            // The Number02 child holds one digit only. Values outside 0–9 are logged as errors and
            // leave the sprite it already had.
            if (multiple >= 0 && multiple < 10)
            {
                var num02 = bonusGameTargetMultiply.transform.FindChild("Number02").GetComponent<TPHelper>();
                num02.OnTextureChange("BonusNum" + multiple + ".png");
            }
            else
            {
                LogManager.E("multiple : " + multiple);
            }
        }
    }

    /// <summary>
    /// Turns off every object that any branch can enable; the base EffectOff and OnDisable reach
    /// this.
    /// </summary>
    public override void Reset()
    {
        SetActiveBonusGameTotalWinFrameEffect(false);
        SetActiveBonusGameTargetNumber(false);
        SetActiveBonusGameTargetMultiply(false);
        SetActiveBonusGameTargetMiss(false);
        SetActiveBonusGameTargetEffect(false);
    }

    public void SetActiveBonusGameTotalWinFrameEffect(bool setActive)
    {
        _SetActive(bonusGameTotalWinFrameEffect, setActive);
    }

    public void SetActiveBonusGameTargetNumber(bool setActive)
    {
        _SetActive(bonusGameTargetNumber, setActive);
    }

    public void SetActiveBonusGameTargetMultiply(bool setActive)
    {
        _SetActive(bonusGameTargetMultiply, setActive);
    }

    public void SetActiveBonusGameTargetMiss(bool setActive)
    {
        _SetActive(bonusGameTargetMiss, setActive);
    }

    /// <summary>
    /// These four objects form the target burst that every branch switches on.
    /// </summary>
    public void SetActiveBonusGameTargetEffect(bool setActive)
    {
        _SetActive(bonusGameTargetEffectParent, setActive);
        _SetActive(bonusGameTargetEffectExplosion, setActive);
        _SetActive(bonusGameTargetEffectSmoke, setActive);
        _SetActive(bonusGameTargetEffectBeam, setActive);
    }
}
