/*
 * Shows a free spin selection symbol and turns a tap on it into two static events.
 * ShowSelectSymbol activates the selection and button objects and arms tap detection. Update then
 * raycasts a single touch each frame; on a hit on this object it disarms itself and runs Onclick.
 * Onclick shows the bomb fire object, raises OnEffectBombFire, waits 1.5 seconds, then raises
 * OnClickEventOccured. Each enabled instance handles that event by setting its clicked flag, which
 * callers read through OnclickedButton. Reset hides the three objects and clears both flags.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class FreeSpinSymbolEffectView : AbstractSymbolEffectView
{
    /// <summary>
    /// This event is static, so subscribers hear the bomb fire from any instance.
    /// </summary>
    public static event System.Action OnEffectBombFire;

    /// <summary>
    /// This event is static too, so one instance's click marks every enabled instance as clicked,
    /// not only the one that was tapped.
    /// </summary>
    public static event System.Action OnClickEventOccured;

    public GameObject freeSpinCountSelectGameObject;
    public GameObject bonusButtonGameObject;
    public GameObject bombFireGameObject;

    private bool enableButtonClick;
    private bool onclickedButton;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps disabled views from receiving the
    /// shared click event.
    /// </summary>
    public void OnEnable()
    {
        OnClickEventOccured += HandleOnClickEventOccured;    
    }

    public override void OnDisable()
    {
        base.OnDisable();

        OnClickEventOccured -= HandleOnClickEventOccured;        
    }

    public void Update()
    {
        if (enableButtonClick == true)
        {
            // Only exactly one touch counts; a tap made while a second finger is down is ignored.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    // The ray must hit a collider on this same GameObject; a hit on a child's
                    // collider does not count.
                    if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == this.gameObject)
                    {
                        LogManager.D("Onclick : " + this.gameObject.name);

                        // Clicks are turned off first, so further taps while the coroutine runs
                        // don't start it again.
                        enableButtonClick = false;
                        StartCoroutine(Onclick());
                    }                    
                }
            }           
        }
    }

    private void HandleOnClickEventOccured()
    {
        this.onclickedButton = true;
    }

    public override void Initialize()
    {
        EffectOff();
    }

    public override void Reset()
    {
        if (freeSpinCountSelectGameObject != null && freeSpinCountSelectGameObject.activeSelf == true)
        {
            freeSpinCountSelectGameObject.SetActive(false);
        }

        if (bonusButtonGameObject != null && bonusButtonGameObject.activeSelf == true)
        {
            bonusButtonGameObject.SetActive(false);
        }

        if (bombFireGameObject != null && bombFireGameObject.activeSelf == true)
        {
            bombFireGameObject.SetActive(false);
        }

        enableButtonClick = false;
        onclickedButton = false;
    }

    public IEnumerator ShowSelectSymbol()
    {
        LogManager.D(this, "ShowSelectSymbol");

        if (freeSpinCountSelectGameObject != null && freeSpinCountSelectGameObject.activeSelf == false)
        {
            freeSpinCountSelectGameObject.SetActive(true);
        }

        if (bonusButtonGameObject != null && bonusButtonGameObject.activeSelf == false)
        {
            bonusButtonGameObject.SetActive(true);
        }

        enableButtonClick = true;

        // The flag is cleared on show so that a click from an earlier round is not read as a new
        // one.
        this.onclickedButton = false;

        yield break;
    }

    public IEnumerator Onclick()
    {
        if (bombFireGameObject != null && bombFireGameObject.activeSelf == false)
        {
            bombFireGameObject.SetActive(true);
        }

        if (OnEffectBombFire != null)
        {
            OnEffectBombFire();
        }
        
        // OnclickedButton keeps returning false during this 1.5 second wait after the tap.
        yield return new WaitForSeconds(1.5f);

        if (OnClickEventOccured != null) 
        {
            OnClickEventOccured();
        }

        yield break;
    }

    public bool OnclickedButton()
    { 
        return this.onclickedButton;
    }
}
