/*
 * Plays the win effects of one reel symbol. Initialize picks the each-line play time based on the
 * assigned SymbolEntity, so the entity must be set first. Each On... method sets a fixed mix of
 * the default image, total-win, each-line and disable objects, then stores a StopAnimation
 * coroutine with a duration in currentCoroutine. All-match durations add the current win effect
 * time from SlotWinEffectController, using the auto-spin values while auto spin is on. The bonus
 * win object is toggled on its own by OnEffectBonusWin and OffEffectBonusWin, and Reset clears it
 * along with the rest.
 */
using UnityEngine;


public class SymbolEffectView : AbstractSymbolEffectView
{
    /// <summary>
    /// Passed to OnEffectDisableSymbol, where only ALL changes the timing; every other value gets
    /// the each-line time.
    /// </summary>
    public enum EFFECT_TYPE
    {
        NORMAL,
        ALL,
        EACH,
        BONUS,
        BOSS,
        DISABLE,
    }

    public GameObject defaultSymbolImage;
    public GameObject totalWinEffect;
    public GameObject disableEffect;    
    public GameObject eachLineEffect;    
    public GameObject bonusWinEffect;

    /// <summary>
    /// Set through SymbolEntity. Initialize reads isBonus, so the entity must be assigned before
    /// Initialize is called.
    /// </summary>
    private SymbolEntity symbolEntity;

    /// <summary>
    /// Initialize overwrites this from SymbolsEffectController, so a value set in the Inspector
    /// does not last past Initialize.
    /// </summary>
    public float eachLineSymbolEffectPlayTime;    
    public float bossEffectPlayTime = 1.0f;

    public enum BOSS_EFFECT_TYPE
    {
        MISS,
        SUCCESS,
    }

    public SymbolEntity SymbolEntity
    {
        get
        {
            return symbolEntity;
        }

        set
        {
            this.symbolEntity = value;
        }
    }

    public override void Initialize()
    {
        if (symbolEntity.isBonus == true)
        {
            eachLineSymbolEffectPlayTime = SymbolsEffectController.instance.bonusSymbolEffectPlayTime;
        }
        else
        {
            eachLineSymbolEffectPlayTime = SymbolsEffectController.instance.eachLineSymbolEffectPlayTime;
        }

        EffectOff();
    }

    public void OnEffectAllMatchSymbols()
    {
        SetActiveDefaultSymbolImage(true);
        SetActiveTotalWinEffect(true);

        // The base is the all-match time, or its auto-spin variant while auto spin is on. For
        // example, a base of 2 s plus a BIG_WIN time of 3 s gives StopAnimation 5 s. Any other win
        // effect type adds nothing.
        float time = SlotController.instance.CurrentOnAutoSpin == true ?
            SymbolsEffectController.instance.allMatchSymbolEffectPlayTimeAtAutoSpin
            : SymbolsEffectController.instance.allMatchSymbolEffectPlayTime;

        switch (SlotWinEffectController.instance.CurrentEffectType)
        {
            case SlotWinEffectController.EFFECT_TYPE.ULTRA_WIN:
                {
                    if (SlotController.instance.CurrentOnAutoSpin == true)
                    {
                        time += SlotWinEffectController.instance.ultraWinEffectPlayTimeAtAutoSpin;
                    }
                    else
                    {
                        time += SlotWinEffectController.instance.ultraWinEffectPlayTime;
                    }
                } break;
            case SlotWinEffectController.EFFECT_TYPE.BIG_WIN:
                {
                    if (SlotController.instance.CurrentOnAutoSpin == true)
                    {
                        time += SlotWinEffectController.instance.bigWinEffectPlayTimeAtAutoSpin;
                    }
                    else
                    {
                        time += SlotWinEffectController.instance.bigWinEffectPlayTime;
                    }
                } break;
            case SlotWinEffectController.EFFECT_TYPE.WIN:
                {
                    if (SlotController.instance.CurrentOnAutoSpin == true)
                    {
                        time += SlotWinEffectController.instance.winEffectPlayTimeAtAutoSpin;
                    }
                    else
                    {
                        time += SlotWinEffectController.instance.winEffectPlayTime;
                    }
                } break;
        }

        // Kept in currentCoroutine, the same field the other effect methods assign.
        currentCoroutine = StartCoroutine(StopAnimation(time));
    }

    public void OnEffectEachLines()
    {        
        // default symbol image on
        SetActiveDefaultSymbolImage(true);
        // Unlike the all-match effect, the total-win object is hidden, so only the per-line effect
        // shows over the symbol image.
        SetActiveTotalWinEffect(false);
        SetActiveEachLineEffect(true);
        SetActiveDisableEffect(false);

        currentCoroutine = StartCoroutine(StopAnimation(eachLineSymbolEffectPlayTime));
    }
    
    /// <summary>
    /// Shows the disabled look for the symbol. Its duration matches what OnEffectAllMatchSymbols
    /// computes under the same state when the type is ALL, and otherwise the each-line time used by
    /// OnEffectEachLines.
    /// </summary>
    public void OnEffectDisableSymbol(EFFECT_TYPE currentEffectType)
    {        
        SetActiveDefaultSymbolImage(true);
        SetActiveTotalWinEffect(false);
        SetActiveEachLineEffect(false);
        SetActiveDisableEffect(true);

        if (currentEffectType == EFFECT_TYPE.ALL)
        {
            float time = SlotController.instance.CurrentOnAutoSpin == true ?
                SymbolsEffectController.instance.allMatchSymbolEffectPlayTimeAtAutoSpin
                : SymbolsEffectController.instance.allMatchSymbolEffectPlayTime;

            // This is the same time lookup as in OnEffectAllMatchSymbols; the two must be changed
            // together to keep the durations equal.
            switch (SlotWinEffectController.instance.CurrentEffectType)
            {
                case SlotWinEffectController.EFFECT_TYPE.ULTRA_WIN:
                    {
                        if (SlotController.instance.CurrentOnAutoSpin == true)
                        {
                            time += SlotWinEffectController.instance.ultraWinEffectPlayTimeAtAutoSpin;
                        }
                        else
                        {
                            time += SlotWinEffectController.instance.ultraWinEffectPlayTime;
                        }
                    } break;
                case SlotWinEffectController.EFFECT_TYPE.BIG_WIN:
                    {
                        if (SlotController.instance.CurrentOnAutoSpin == true)
                        {
                            time += SlotWinEffectController.instance.bigWinEffectPlayTimeAtAutoSpin;
                        }
                        else
                        {
                            time += SlotWinEffectController.instance.bigWinEffectPlayTime;
                        }
                    } break;
                case SlotWinEffectController.EFFECT_TYPE.WIN:
                    {
                        if (SlotController.instance.CurrentOnAutoSpin == true)
                        {
                            time += SlotWinEffectController.instance.winEffectPlayTimeAtAutoSpin;
                        }
                        else
                        {
                            time += SlotWinEffectController.instance.winEffectPlayTime;
                        }
                    } break;
            }

            currentCoroutine = StartCoroutine(StopAnimation(time));
        }
        else
        {
            currentCoroutine = StartCoroutine(StopAnimation(eachLineSymbolEffectPlayTime));
        }

        currentEffectType = EFFECT_TYPE.DISABLE;         
    }    

    /// <summary>
    /// This only toggles the bonus object and starts no coroutine, so the object stays on until
    /// OffEffectBonusWin or Reset runs.
    /// </summary>
    public void OnEffectBonusWin()
    {
        SetActiveBonusWinEffect(true);
    }

    public void OffEffectBonusWin()
    {        
        SetActiveBonusWinEffect(false);
    }
    
    /// <summary>
    /// Restores the idle look: the symbol image on and every effect object off, including the bonus
    /// win effect.
    /// </summary>
    public override void Reset()
    {
        SetActiveDefaultSymbolImage(true);
        SetActiveTotalWinEffect(false);
        SetActiveEachLineEffect(false);
        SetActiveDisableEffect(false);
        SetActiveBonusWinEffect(false);
    }

    public void SetActiveDefaultSymbolImage(bool setActive)
    {        
        _SetActive(defaultSymbolImage, setActive);
    }

    public void SetActiveTotalWinEffect(bool setActive)
    {        
        _SetActive(totalWinEffect, setActive);
    }

    public void SetActiveDisableEffect(bool setActive)
    {        
        _SetActive(disableEffect, setActive);
    }

    public void SetActiveEachLineEffect(bool setActive)
    {        
        _SetActive(eachLineEffect, setActive);
    }

    public void SetActiveBonusWinEffect(bool setActive)
    {        
        _SetActive(bonusWinEffect, setActive);
    }    
}
