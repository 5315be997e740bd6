/*
 * Plays the free-spin bombing sequence: a ship object is shown, and as its local x passes the
 * positions of reels 4, 3 and 2, each reel's bomb effect is turned on. Then the own character
 * attacks, the bombs explode, a long explosion follows, and everything is hidden again. ShowEffect
 * is the coroutine that drives the whole sequence and raises static events at each stage. It
 * advances only when the ship's x drops below each threshold and when the reel 2 boom view stops
 * playing. Reset puts the ship and the effects back to their hidden starting state.
 */
using System.Collections;
using System;
using UnityEngine;
using ALVETRO.Core.Singleton;

public class FreeSpinReelEffectView : ZFSingletonMonoBehaviour<FreeSpinReelEffectView>{

    public GameObject freeSpinWildShipGameObject;
    public Animator freeSpinWildShipAnimator;
    public GameObject reel02EffectGameObject;
    public GameObject reel03EffectGameObject;
    public GameObject reel04EffectGameObject;

    public FreeSpinReelBoomEffectView reel02FreeSpinReelBoomEffectView;
    public FreeSpinReelBoomEffectView reel03FreeSpinReelBoomEffectView;
    public FreeSpinReelBoomEffectView reel04FreeSpinReelBoomEffectView;

    /// <summary>
    /// The ship's starting local x, which Reset restores before hiding the ship.
    /// </summary>
    public float whilShipDefaultPositionX = 1108f;
    /// <summary>
    /// Has no initializer, so the reel 3 threshold is 0 unless it is set on the component.
    /// </summary>
    public float reel03EffectPositionX;
    public float reel02EffectPositionX = -208f;
    public float reel04EffectPositionX = 208f;
  
    public static event Action<int> OnStartLongBoomEffect;
    public static event Action OnStartAirplane;
    public static event Action<int> OnStartBombFromAirplane;

    /// <summary>
    /// Fills in any boom view that was not assigned by reading it from its reel's effect object,
    /// then hides everything through Reset.
    /// </summary>
    public override IEnumerator Initialize () 
	{
        if(reel02EffectGameObject != null && reel02FreeSpinReelBoomEffectView == null)
        {
            reel02FreeSpinReelBoomEffectView = reel02EffectGameObject.GetComponent<FreeSpinReelBoomEffectView>();
        }
        if (reel03EffectGameObject != null && reel03FreeSpinReelBoomEffectView == null)
        {
            reel03FreeSpinReelBoomEffectView = reel03EffectGameObject.GetComponent<FreeSpinReelBoomEffectView>();
        }
        if (reel04EffectGameObject != null && reel04FreeSpinReelBoomEffectView == null)
        {
            reel04FreeSpinReelBoomEffectView = reel04EffectGameObject.GetComponent<FreeSpinReelBoomEffectView>();
        }

        Reset();
        yield break;
    }

    /// <summary>
    /// This coroutine only reads the ship's x and never moves it. With the defaults, reel 4
    /// triggers once x is at or below 208, reel 3 at 0 and reel 2 at -208.
    /// </summary>
    public IEnumerator ShowEffect()
    {
        if(freeSpinWildShipGameObject != null && !freeSpinWildShipGameObject.activeSelf)
        {
            freeSpinWildShipGameObject.SetActive(true);
        }
        if (OnStartAirplane != null)
        {
            OnStartAirplane();
        }

        OwnCharacterView.instance.ShowCharacterReady(EnumStripType.FREE_SPIN);

        while (freeSpinWildShipGameObject.transform.localPosition.x > reel04EffectPositionX)
        {
            yield return null;
        }
        // The activeSelf check means the bomb coroutine starts only if the effect was hidden, but
        // the event below fires either way.
        if (reel04EffectGameObject != null && !reel04EffectGameObject.activeSelf)
        {
            reel04EffectGameObject.SetActive(true);
            StartCoroutine(reel04FreeSpinReelBoomEffectView.ShowBombEffect());
        }
        if (OnStartBombFromAirplane != null)
        {
            OnStartBombFromAirplane(4);
        }

        while (freeSpinWildShipGameObject.transform.localPosition.x > reel03EffectPositionX)
        {
            yield return null;
        }

        if (reel03EffectGameObject != null && !reel03EffectGameObject.activeSelf)
        {
            reel03EffectGameObject.SetActive(true);
            StartCoroutine(reel03FreeSpinReelBoomEffectView.ShowBombEffect());
        }
        if (OnStartBombFromAirplane != null)
        {
            OnStartBombFromAirplane(3);
        }

        while (freeSpinWildShipGameObject.transform.localPosition.x > reel02EffectPositionX)
        {
            yield return null;
        }

        if (reel02EffectGameObject != null && !reel02EffectGameObject.activeSelf)
        {
            reel02EffectGameObject.SetActive(true);
            StartCoroutine(reel02FreeSpinReelBoomEffectView.ShowBombEffect());
        }
        if (OnStartBombFromAirplane != null)
        {
            OnStartBombFromAirplane(2);
        }

        // Only reel 2's boom view is polled here and in the later waits, so reels 3 and 4 are
        // expected to finish no later than reel 2.
        while(reel02FreeSpinReelBoomEffectView.IsPlayingAnimation)
        {
            yield return null;
        }

        StartCoroutine(OwnCharacterView.instance.ShowCharacterAttack(EnumStripType.FREE_SPIN));
        while(OwnCharacterView.instance.CharacterAttacking)
        {
            yield return null;
        }

        // All three explosions start in the same frame, after the character's attack has ended.
        StartCoroutine(reel04FreeSpinReelBoomEffectView.ShowBombExplosionEffect());
        StartCoroutine(reel03FreeSpinReelBoomEffectView.ShowBombExplosionEffect());
        StartCoroutine(reel02FreeSpinReelBoomEffectView.ShowBombExplosionEffect());

        while (reel02FreeSpinReelBoomEffectView.IsPlayingAnimation)
        {
            yield return null;
        }
        StartCoroutine(reel04FreeSpinReelBoomEffectView.ShowLongBombExplosionEffect());
        StartCoroutine(reel03FreeSpinReelBoomEffectView.ShowLongBombExplosionEffect());
        StartCoroutine(reel02FreeSpinReelBoomEffectView.ShowLongBombExplosionEffect());

        while (reel02FreeSpinReelBoomEffectView.IsPlayingAnimation)
        {
            yield return null;
        }

        // Hides the ship and the effects so the next call to ShowEffect starts from the default
        // position.
        Reset();
        yield break;
    }

    public void Reset()
    {
        // The ship is moved back to its default x only if it is active, and it is hidden in the
        // same step.
        if(freeSpinWildShipGameObject != null && freeSpinWildShipGameObject.activeSelf)
        {
            freeSpinWildShipGameObject.transform.localPosition = new Vector3(whilShipDefaultPositionX, 0, 0);
            freeSpinWildShipGameObject.SetActive(false);
        }

        if(reel02EffectGameObject != null && reel02EffectGameObject.activeSelf)
        {
            reel02EffectGameObject.SetActive(false);
        }

        if (reel03EffectGameObject != null && reel03EffectGameObject.activeSelf)
        {
            reel03EffectGameObject.SetActive(false);
        }

        if (reel04EffectGameObject != null && reel04EffectGameObject.activeSelf)
        {
            reel04EffectGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lets other code raise the long-boom event for a given reel index. This class never raises
    /// that event itself.
    /// </summary>
    public void CallOnStartLongBoomEffect(int reelIndex)
    {
        if (OnStartLongBoomEffect != null)
        {
            OnStartLongBoomEffect(reelIndex);
        }
    }
}
