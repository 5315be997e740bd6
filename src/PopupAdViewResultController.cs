/*
 * Shows a reward popup that draws a coin amount as a row of sprite glyphs, plays a background clip
 * and closes when its button is pressed. A caller passes a callback object, an amount and an
 * optional message to ShowResultViewAds, which stores them and activates the object. Unity's
 * OnEnable then picks the image or text description, wires the button, sets up and plays the
 * audio, and builds the glyph row from the stored amount. Pressing the button runs a coroutine
 * that reports completion, stops the audio and deactivates the object, and OnDisable then clears
 * the button listeners.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class PopupAdViewResultController : MonoBehaviour
{
    /// <summary>
    /// Parent of the glyph row; its first child is the template that is cloned once per character.
    /// </summary>
    public GameObject objLayerPoint;
    public Button btnGetCoins;
    public Sprite[] imgWinNumberArr;
    /// <summary>
    /// Local y given to every glyph in the row.
    /// </summary>
    public float imgPositionY = -130f;

    public Image imgBonusDescription;
    public Text txtBonusDescription;
    /// <summary>
    /// Set by ShowResultViewAds before activation and read in OnEnable to choose the description.
    /// </summary>
    private string msg;

    public AudioClip bgmAudioClip;
    public float bgmAudioVolume = 0.2f;
    private readonly string bgmAudioSourceName = "BGM_AD_VIEW_RESULT";
    private AudioSource audioSource;

    /// <summary>
    /// Start is raised on every ShowResultViewAds call; Finish is raised only when no callback
    /// object was passed.
    /// </summary>
    public static event Action OnStartAdViewResult;
    public static event Action OnFinishAdViewResult;

    /// <summary>
    /// Amount stored by ShowResultViewAds and formatted by SetDataBinding when the object is
    /// enabled.
    /// </summary>
    private long coins;
    private CompleteAdViewResult completeAdViewResult;

    public void OnEnable()
    {
        LogManager.D("OnEnable");
        if (imgBonusDescription != null)
            imgBonusDescription.gameObject.SetActive(true);

        if (txtBonusDescription != null)
            txtBonusDescription.gameObject.SetActive(false);

        // An empty message shows the image description, otherwise the text element is shown with
        // the message.
        if (string.IsNullOrEmpty(msg))
        {
            imgBonusDescription.gameObject.SetActive(true);
            txtBonusDescription.gameObject.SetActive(false);
        }
        else
        {
            imgBonusDescription.gameObject.SetActive(false);
            txtBonusDescription.gameObject.SetActive(true);
            txtBonusDescription.text = msg;
        }

        // The listener added here is removed in OnDisable, so each activation adds one click
        // handler from this code.
        _initAddListener();
        _InitSound();

        // Stays null when no clip is assigned and no source was created earlier, so nothing plays.
        if (audioSource != null)
            audioSource.Play();

        SetDataBinding();
    }

    public void OnDisable()
    {
        LogManager.D("OnDisable");
        _removeAddListener();
    }

    private void _InitSound()
    {
        LogManager.D("_InitSound");
        if (bgmAudioClip != null)
        {
            _InitializeAudioSource(bgmAudioSourceName, bgmAudioClip, bgmAudioVolume);
        }
    }

    protected void _InitializeAudioSource(string playName, AudioClip audioClip, float audioVolume)
    {
        LogManager.D(this, "Initialize Audio Source : " + playName + " , Audio Clip : " + audioClip);

        try
        {
            // One AudioSource is added on the first call and reused, and later calls only swap
            // clip and volume. playName is only logged.
            if (audioSource == null)
                audioSource = gameObject.AddComponent<AudioSource>();

            LogManager.D("audioSource : " + (audioSource == null ? "null" : "ok"));

            audioSource.clip = audioClip;
            audioSource.volume = audioVolume;
        }
        catch (Exception e)
        {
            LogManager.D(e.ToString());
        }
    }

    private void _initAddListener()
    {
        LogManager.D("_initAddListener");

        if (btnGetCoins != null)
            btnGetCoins.onClick.AddListener(() =>
            {
                StartCoroutine(ClickGetCoins());

            });
    }

    private void _removeAddListener()
    {
        LogManager.D("_removeAddListener");

        if (btnGetCoins != null)
            try
            {
                // RemoveAllListeners clears runtime listeners such as the one from
                // _initAddListener; listeners set in the Inspector stay.
                btnGetCoins.onClick.RemoveAllListeners();
            }
            catch (Exception e)
            {
                LogManager.D(e.ToString());
            }
    }

    private IEnumerator ClickGetCoins()
    {
        // Waits one frame and then 0.1 seconds before acting on the click.
        yield return null;
        yield return new WaitForSeconds(.1f);

        LogManager.D("btnGetCoins.onClick");
        LogManager.D("audioSource : " + (audioSource == null ? "null" : "ok"));
        LogManager.D("OnStartAdViewResult : " + (OnStartAdViewResult == null ? "null" : "ok"));
        LogManager.D("OnFinishAdViewResult : " + (OnFinishAdViewResult == null ? "null" : "ok"));

        try
        {
            // The callback object takes precedence and the static event fires only when it is
            // null. Each of the three steps has its own try, so a failure in one still lets the
            // others run.
            if (completeAdViewResult != null)
            {
                completeAdViewResult.onFinishAdViewResult();
            }
            else if (OnFinishAdViewResult != null)
            {
                OnFinishAdViewResult();
            }
        }
        catch (Exception e)
        {
            LogManager.D(e.ToString());
        }

        try
        {
            if (audioSource != null)
                audioSource.Stop();
        }
        catch (Exception e)
        {
            LogManager.D(e.ToString());
        }

        try
        {
            // Deactivating triggers OnDisable, which clears the button listeners.
            gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            LogManager.D(e.ToString());
        }
    }

    public void ShowResultViewAds(CompleteAdViewResult completeAdViewResult, long amount)
    {
        ShowResultViewAds(completeAdViewResult, amount, string.Empty);
    }

    public void ShowResultViewAds(CompleteAdViewResult completeAdViewResult, long amount, string msg)
    {
        LogManager.D("ShowResultViewAds, amount : " + amount);
        LogManager.D("ShowResultViewAds, msg : " + msg);
        LogManager.D("ShowResultViewAds, audioSource : " + (audioSource == null ? "null" : "ok"));

        this.completeAdViewResult = completeAdViewResult;
        this.msg = msg;

        if (OnStartAdViewResult != null)
            OnStartAdViewResult();

        this.coins = amount;

        // This must follow the field assignments because OnEnable reads them; if the object is
        // already active, OnEnable does not run and the glyphs and description are not rebuilt.
        gameObject.SetActive(true);
    }

    private void SetDataBinding()
    {
        try
        {
            // Invariant "N0" adds ',' group separators and no decimals, e.g. 1234 becomes "1,234".
            string numberText = coins.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            char[] charArr = numberText.ToCharArray();

            List<GameObject> objLayerPointList = new List<GameObject>();

            // Child 0 is the template for every glyph and stays hidden. Clones from earlier shows
            // are destroyed.
            objLayerPoint.transform.GetChild(0).gameObject.SetActive(false);

            if (objLayerPoint.transform.childCount > 1)
            {
                // Destroy is deferred to the end of the frame, so childCount does not shrink
                // inside this loop and i still reaches every old clone.
                for (int i = 1; i < objLayerPoint.transform.childCount; i++)
                    Destroy(objLayerPoint.transform.GetChild(i).gameObject);
            }

            int totalWidth = 0;
            int numberWidth = 80;
            int numberHeight = 104;

            GameObject objLayerPointNumber = null;

            foreach (char c in charArr)
            {
                int spriteIndex = 0;

                if (!c.Equals(','))
                {
                    spriteIndex = int.Parse(c.ToString());
                }
                else
                {
                    // Digits index their own sprite and the separator uses the last one, so the
                    // sprite array must hold digits 0-9 at indices 0-9 with the separator at the
                    // end.
                    spriteIndex = imgWinNumberArr.Length - 1;
                }

                objLayerPointNumber = (GameObject)Instantiate(objLayerPoint.transform.GetChild(0).gameObject);
                objLayerPointNumber.GetComponent<Image>().sprite = imgWinNumberArr[spriteIndex];
                objLayerPointNumber.transform.SetParent(objLayerPoint.transform);
                objLayerPointNumber.transform.localScale = new Vector3(1, 1, 1);
                objLayerPointNumber.transform.localPosition = new Vector3(0, imgPositionY, 0);
                objLayerPointNumber.SetActive(true);

                // Digits take the full 80 width and separators half of it; totalWidth sums these
                // for centring below.
                if (!c.Equals(','))
                {
                    totalWidth += numberWidth;
                    objLayerPointNumber.GetComponent<RectTransform>().sizeDelta = new Vector2(numberWidth, numberHeight);
                }
                else
                {
                    totalWidth += numberWidth / 2;
                    objLayerPointNumber.GetComponent<RectTransform>().sizeDelta = new Vector2(numberWidth / 2, numberHeight);
                }

                objLayerPointList.Add(objLayerPointNumber);
            }

            // x starts at the centre of the first glyph so the row is centred on 0. For 1234,
            // shown as "1,234", totalWidth is 80+40+80+80+80 = 360, so x starts at -(280/2) =
            // -140.
            float x = (totalWidth - numberWidth) / 2 * -1;
            LogManager.D("startX : " + x);

            int prevWidth = 0;
            foreach (GameObject obj in objLayerPointList)
            {
                // Neighbouring centres lie half of each width apart: in the example the glyphs
                // land at -140, -80, -20, 60 and 140.
                if (prevWidth > 0)
                    x += (int)(obj.GetComponent<RectTransform>().sizeDelta.x / 2) + (prevWidth / 2);

                obj.transform.localPosition = new Vector3(x, imgPositionY, 0);
                prevWidth = (int)obj.GetComponent<RectTransform>().sizeDelta.x;
            }
        }
        catch (Exception e)
        {
            // A failure such as a missing template child or a sprite index beyond the array is
            // logged, and glyphs placed before it keep their positions.
            LogManager.D(e.ToString());
        }
    }
}
