/*
 * Plays the boss symbol's target effects. OnEffectBossSymbol sends a result type to a handler that
 * switches groups of effect objects on, and Reset switches those groups off again. SUCCESS shows
 * the target effect group and starts StopAnimation with the controller's boss play time. MULTIPLY
 * shows the target effect group, the multiply object and the number object, then swaps a digit
 * texture. Every object is toggled one at a time through the inherited _SetActive.
 */
using UnityEngine;

public class BossSymbolEffectView : AbstractSymbolEffectView
{    
    public GameObject bossSymbolTargetEffectParent;
    public GameObject bossSymbolTargetEffectExplosion;
    public GameObject bossSymbolTargetEffectSmoke;
    public GameObject bossSymbolTargetEffectBeam;

    public GameObject bonusGameTargetNumber;
    public GameObject bonusGameTargetMultiply;

    public enum BOSS_EFFECT_TYPE
    {
        MISS,
        SUCCESS,
        MULTIPLY,
    }

    public override void Initialize()
    {
        EffectOff();
    }

    /// <summary>
    /// multiple is read only for MULTIPLY; if a caller leaves it out, the default of 0 selects the
    /// texture name "BonusNum0.png".
    /// </summary>
    public void OnEffectBossSymbol(BOSS_EFFECT_TYPE type, int multiple = 0)
    {
        switch (type)
        {
            case BOSS_EFFECT_TYPE.MISS:
            {
                OnEffectMissBossSymbol();
                break;
            }
            case BOSS_EFFECT_TYPE.SUCCESS:
            {
                OnEffectSuccessBossSymbol();
                break;
            }
            case BOSS_EFFECT_TYPE.MULTIPLY:
            {
                OnEffectMultiplyBossSymbol(multiple);
                break;
            }
        }        
    }

    private void OnEffectMissBossSymbol()
    {
    }

    private void OnEffectSuccessBossSymbol()
    {      
        SetActiveBonusGameTargetEffect(true);        

        // The play time is read from SymbolsEffectController.instance when the effect starts, so
        // that controller must exist before a SUCCESS plays.
        StartCoroutine(StopAnimation(SymbolsEffectController.instance.bossSymbolEffectPlayTime));   
    }

    private void OnEffectMultiplyBossSymbol(int multiple)
    {
        SetActiveBonusGameTargetEffect(true);
        SetActiveBonusGameTargetMultiply(true);        
        SetActiveBonusGameTargetNumber(true);         

        if (bonusGameTargetMultiply != null)
        {
            // Only the single digits 0 to 9 get a texture name. For example, multiple 3 asks for
            // "BonusNum3.png". A value of 12 or -1 only logs the value, and the objects stay shown
            // with whatever texture they already had.
            if (multiple >= 0 && multiple < 10)
            {
                // This needs a direct child named Number02 that carries a TPHelper under
                // bonusGameTargetMultiply, and the lookup runs again on every call.
                TPHelper numberTPHeleper = bonusGameTargetMultiply.transform.FindChild("Number02").GetComponent<TPHelper>();
                numberTPHeleper.OnTextureChange("BonusNum" + multiple + ".png");
            }
            else
            {
                LogManager.E("multiple : " + multiple);
            }
        }        
    }

    /// <summary>
    /// The parent, explosion, smoke and beam objects are toggled together as one group.
    /// </summary>
    public void SetActiveBonusGameTargetEffect(bool setActive)
    {        
        _SetActive(bossSymbolTargetEffectParent, setActive);
        _SetActive(bossSymbolTargetEffectExplosion, setActive);
        _SetActive(bossSymbolTargetEffectSmoke, setActive);
        _SetActive(bossSymbolTargetEffectBeam, setActive);
    }

    public void SetActiveBonusGameTargetNumber(bool setActive)
    {
        _SetActive(bonusGameTargetNumber, setActive);        
    }

    public void SetActiveBonusGameTargetMultiply(bool setActive)
    {
        _SetActive(bonusGameTargetMultiply, setActive);            
    }

    /// <summary>
    /// Turns off every object that the success and multiply paths turn on.
    /// </summary>
    public override void Reset()
    {
        SetActiveBonusGameTargetEffect(false);
        SetActiveBonusGameTargetMultiply(false);         
        SetActiveBonusGameTargetNumber(false);    
    }
}
