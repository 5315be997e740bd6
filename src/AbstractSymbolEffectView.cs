/*
 * Tracks whether a timed symbol animation is running and turns every effect off when the object is
 * disabled. Subclasses start StopAnimation as a coroutine to hold IsPlayingAnimation true for a
 * set time. Callers poll that flag and then call EffectOff, which stops currentCoroutine if one is
 * set, clears the flag and calls the subclass Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractSymbolEffectView : MonoBehaviour, ISymbolEffectView
{
    private bool isPlayingAnimation = false;
    protected Coroutine currentCoroutine;

    public virtual void OnDisable()
    {
        EffectOff();
    }

    public abstract void Initialize();

    /// <summary>
    /// Does nothing for a null object, and calls SetActive only when the state would actually
    /// change.
    /// </summary>
    protected void _SetActive(GameObject gameObject, bool setActive)
    {
        if(gameObject != null)
        {
            if(setActive)
            {
                if(!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if(gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public bool IsPlayingAnimation
    {
        get { return isPlayingAnimation; }
    }

    public void EffectOff(EnumStripType stripType)
    {
        EffectOff();
    }

    public void EffectOff()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        //reset
        if (isPlayingAnimation)
        {
            isPlayingAnimation = false;
        }

        this.Reset();
    }

    /// <summary>
    /// Holds the flag for waitTime seconds of scaled time; for example, a waitTime of 3 keeps
    /// IsPlayingAnimation true for about three seconds, then clears it.
    /// </summary>
    protected IEnumerator StopAnimation(float waitTime)
    {
        isPlayingAnimation = true;
        yield return new WaitForSeconds(waitTime);
        isPlayingAnimation = false;
    }

    public abstract void Reset();
}
