/*
 * Plays a bonus symbol's looping animation and its timed boom animation.
 * ShowBonusSymbolBoomAnimation holds IsPlayingAnimation for the controller's
 * bonusSymbolEffectPlayTime. The controller can therefore wait on that flag before calling
 * EffectOff, whose Reset hides both animations.
 */
using UnityEngine;

public class BonusGameSymbolEffectView : AbstractSymbolEffectView {
    public GameObject bonusSymbolAnimation;
    public GameObject bonusSymbolBoomAnimation;
    public float bonusSymbolBoomAnimationPlayTime = 0.0f;

    public override void Initialize()
    {
        EffectOff();
    }

    public void ShowBonusSymbolAnimation()
    {
        SetActiveBonusSymbolAnimation(true);
    }

    public void HideBonusSymbolAnimation() {
        SetActiveBonusSymbolAnimation(false);
    }

    public void ShowBonusSymbolBoomAnimation()
    {
        // This overwrites the serialized field on every call, so the value set on the field never
        // decides the boom length.
        bonusSymbolBoomAnimationPlayTime = SymbolsEffectController.instance.bonusSymbolEffectPlayTime;

        _SetActive(bonusSymbolBoomAnimation, true);

        StartCoroutine(StopAnimation(bonusSymbolBoomAnimationPlayTime));

    }

    public void HideBonusSymbolBoomAnimation()
    {
        _SetActive(bonusSymbolBoomAnimation, false);
    }

    public override void Reset()
    {
        SetActiveBonusSymbolAnimation(false);
        HideBonusSymbolBoomAnimation();
    }

    public void SetActiveBonusSymbolAnimation(bool setActive)
    {
        _SetActive(bonusSymbolAnimation, setActive);
    }
}
