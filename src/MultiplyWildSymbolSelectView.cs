/*
 * A wild symbol that can be picked by a tap. Once SetEnableButtonClick arms it, a single touch
 * raycast onto its own collider reports symbolIndex to MultiplyWildView.instance. The tap disarms
 * it, so each arming yields at most one report. Reset disarms it and clears the clicked flag.
 */
using UnityEngine;

public class MultiplyWildSymbolSelectView : AbstractSymbolEffectView
{
    private bool enableButtonClick;
    private bool onClickedButton;
    /// <summary>
    /// Passed unchanged to OnClickedSymbol to say which symbol was picked.
    /// </summary>
    public int symbolIndex;

    public void Update()
    {
        if (enableButtonClick == true)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == this.gameObject)
                    {
                        LogManager.D("Onclick : " + this.gameObject.name);

                        MultiplyWildView.instance.OnClickedSymbol(symbolIndex);

                        this.onClickedButton = true;
                        enableButtonClick = false;
                    }
                }
            }
        }
    }

    public void SetEnableButtonClick()
    {
        enableButtonClick = true;
    }

    public override void Initialize()
    {
        EffectOff();
    }

    public override void Reset()
    { 
        enableButtonClick   = false;
        onClickedButton     = false;
    }
}
