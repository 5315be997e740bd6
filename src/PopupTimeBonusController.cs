/*
 * Tracks the lobby time bonus: which of three steps is open, whether it can be collected and how
 * long until the next one. Start schedules a first check and fills each step layer's coin and
 * multiplier labels; FixedUpdate starts a new check 60 seconds after the previous one ends. A
 * check asks TimeBonusService for the last bonus state when none is open, stores it in bean and
 * stepID, and unlocks the matching layer. Collecting, with or without a video ad, sends stepID to
 * the server and on success resets the pop-up to a waiting state and schedules a fresh check.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using Parse;
using System.Collections.Generic;

public class PopupTimeBonusController : MonoBehaviour, CompleteAdViewResult, PopupOnOff
{
  public static PopupTimeBonusController instance;

  public GameObject objPopup;
  public PopupAdViewResultController popupAdViewResultController;
  public FBWatchingVideoView fBWatchingVideoView;
  private TimeBonusService timeBonusService;


  public Button btnTimeBonus;
  public Text txtTimerText;
  
  public GameObject[] objTimeBonusLayerArr;
  public Sprite[] imgNumberArr;

  public Button btnClose;

  /// <summary>
  /// True while a check is waiting or running; FixedUpdate starts a new one only when it is false.
  /// </summary>
  private bool ingCheckTimeBonus = false;

  /// <summary>
  /// Last bonus state from the server; null makes the next check ask the server again.
  /// </summary>
  private TimeBonusCanBean bean;

  /// <summary>
  /// One-based open step from the server; -1 until the first answer arrives.
  /// </summary>
  private int stepID = -1;

  private void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }

    if (timeBonusService == null)
    {
      // Each controller adds its own TimeBonusService component at wake.
      timeBonusService = gameObject.AddComponent<TimeBonusService>();
    }
  }

  // Use this for initialization
  void Start()
  {
    LogManager.D("PopupTimeBonusController, Start");

    StartCoroutine(CheckTimeBonus(0.5f));
    _initBounsPoint();

    SetActiveLayer(0, false);
    SetActiveLayer(1, false);
    SetActiveLayer(2, false);
  }

  
  private void FixedUpdate()
  {
    if(!ingCheckTimeBonus)
    {
      LogManager.D ("PopupTimeBonusController, FixedUpdate, ingCheckTimeBonus : "+ingCheckTimeBonus); 
      // Set before the coroutine starts so later FixedUpdate calls do not start more checks.
      ingCheckTimeBonus = true;
      LogManager.D ("PopupTimeBonusController, FixedUpdate, ingCheckTimeBonus : "+ingCheckTimeBonus); 
      StartCoroutine(CheckTimeBonus(60f));
    }
  }


  public void Show()
  {
    _initAddListener();
    objPopup.SetActive(true);
  }

  public void Hide()
  {
    _removeAddListener();
    objPopup.SetActive(false);
    LobbyStageController.instance.PopupHideBlackBase();
  }

  public bool IsCanTimeBonus()
  {
    LogManager.D("IsCanTimeBonus, stepID : " + stepID);
    SetActiveLayer(0, false);
    SetActiveLayer(1, false);
    SetActiveLayer(2, false);

    // stepID 2 unlocks layer 1; 0 or -1 leaves every layer locked and returns false.
    if (stepID > 0)
    {
      SetActiveLayer(stepID - 1, true);
    }
    
    return stepID > 0;
  }


  private void _initBounsPoint()
  {
    List<BonusEntity> entityList = LocalDataService.GetInstance().GetBonusEntityList(BonusType.BonusGame);

    GameObject layer = null;
    Text cash = null;
    Image multiNum = null;

    for (int i = 0; i < objTimeBonusLayerArr.Length; i++)
    {
      layer = objTimeBonusLayerArr[i];
      cash = layer.transform.FindChild("BonusCash").GetComponent<Text>();
      multiNum = layer.transform.FindChild("MultiNum").FindChild("MNum").gameObject.GetComponent<Image>();

      // Layer i reads entityList[i], so the bonus list needs an entry per layer. Coins use N0
      // digit grouping, and VideoBonus picks the multiplier sprite by index.
      cash.text = "$" + entityList[i].BonusCoins.ToString("N0");
      multiNum.sprite = imgNumberArr[entityList[i].VideoBonus];
    }
  }

  private void _initAddListener()
  {


    // Any exception is logged and ends the remaining steps, so listeners after the failing line
    // are not added.
    try
    {
      if (popupAdViewResultController == null)
      {
        // Components left unassigned are looked up in the scene each time the pop-up is shown.
        popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
      }
	
      if (fBWatchingVideoView == null)
      {
        fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
      }

      // These are static events: Show subscribes and Hide unsubscribes, so the two calls stay
      // paired.
      PopupAdViewResultController.OnStartAdViewResult += onStartAdViewResult;
      PopupAdViewResultController.OnFinishAdViewResult += onFinishAdViewResult;
      AdsManager.OnFinishedAdvertiseViewResult += OnFinishedAdvertiseViewResult;

      AdsManager.instance.InitListener();

      if (btnTimeBonus != null)
        btnTimeBonus.onClick.AddListener(() =>
        {
          if (stepID < 1)
            return;
        }
        );

      if (btnClose != null)
        btnClose.onClick.AddListener(() =>
        {
          Hide();
        }
        );
    }
    catch(System.Exception e)
    {
      LogManager.D("_initAddListener, e : " + e.ToString());
    }
  }

  private void _removeAddListener()
  {
    try
    {
      PopupAdViewResultController.OnStartAdViewResult -= onStartAdViewResult;
      PopupAdViewResultController.OnFinishAdViewResult -= onFinishAdViewResult;

      AdsManager.OnFinishedAdvertiseViewResult -= OnFinishedAdvertiseViewResult;

      AdsManager.instance.UnInitListener();

      if (btnTimeBonus != null)
        btnTimeBonus.onClick.RemoveAllListeners();

      if (btnClose != null)
        btnClose.onClick.RemoveAllListeners();
    }
    catch(System.Exception e)
    {
      LogManager.D("_removeAddListener , e : " + e.ToString());
    }
  }
  

  private IEnumerator CheckTimeBonus(float time)
  {
    yield return null;
    yield return		new	WaitForSeconds (time);

    LogManager.D("CheckTimeBonus ");

    // While the pop-up is open the check ends at once; clearing ingCheckTimeBonus lets FixedUpdate
    // start the next one.
    if (objPopup != null && objPopup.activeSelf)
    {
      ingCheckTimeBonus = false;
      yield break;
    }

    // Until a bonus is open the server is asked again: it knows the last step collected, and opens the
    // next one once PerTimeBonusMinute have passed.
    if (bean == null || !bean.isCanBonus)
    {

      CompleteCallback callback = new CompleteCallback();
      callback.SetParseCallback(delegate (int returnCode, object obj)
      {
        ingCheckTimeBonus = false;
        bean = (TimeBonusCanBean)obj;
        LogManager.D("TimeBonusService.GetLastTimeBonus, returnCode : " + returnCode);
        LogManager.D("TimeBonusService.GetLastTimeBonus, bean : " + bean.ToString());

        stepID = bean.openStepID;


        if (bean != null && bean.isCanBonus)
        {
          SetActiveLayer(stepID - 1, true);
        }

        SetActiveBtnTimeBonus(bean);

      });
      StartCoroutine(timeBonusService.GetLastTimeBonus(callback));
    }
    else
    {

      System.TimeSpan ts = System.DateTime.Now - bean.lastDateTime;
      // Whole minutes since the last collection, rounded down.
      int minute = (int)ts.TotalMinutes;

      LogManager.D("minute : " + minute);
      LogManager.D("bean : " + bean.ToString());

      // Reached with a bonus open only; bean.openStepID moves on here, but only the log reads it.
      if (BuildSettings.instance.PerTimeBonusMinute <= minute)
      {
        bean.isCanBonus = true;
        bean.openStepID = bean.openStepID+1;
        if(bean.openStepID>3)
        {
          // Steps cycle 1, 2, 3: step 3 moves on to 4 and wraps back to 1.
          bean.openStepID = 1;
        }
      }


      if (bean != null && bean.isCanBonus)
      {
        // The open step stays the one the server gave.
        SetActiveLayer(stepID - 1, true);
      }

      SetActiveBtnTimeBonus(bean);
      ingCheckTimeBonus = false;
    }
  }

  private void SetActiveBtnTimeBonus(TimeBonusCanBean bean)
  {
    LogManager.D("SetActiveBtnTimeBonus, bean : " + bean.ToString());
    try
    {
      bool value = bean.isCanBonus;

      if (btnTimeBonus != null)
        btnTimeBonus.interactable = value;

      if (txtTimerText != null)
      {
        // The countdown shows only while no bonus can be taken.
        txtTimerText.gameObject.SetActive(!value);

        System.TimeSpan ts = System.DateTime.Now - bean.lastDateTime;
        // Remaining minutes are the configured interval minus whole minutes elapsed: with a
        // 60-minute interval and 45 elapsed, 15 is shown.
        int remainMinute = BuildSettings.instance.PerTimeBonusMinute - (int)ts.TotalMinutes;
        txtTimerText.text = FormatUtils.ConvertTimeSpan(remainMinute);
      }
    }
    catch (System.Exception e)
    {
      LogManager.D(e.ToString());
    }
  }

  private void SetActiveLayer(int index, bool active)
  {

    // Out-of-range indexes are ignored, so stepID -1 (index -2) changes nothing.
    if(index < 0 || objTimeBonusLayerArr.Length <= index)
    {
      return;
    }
    
    GameObject layer = objTimeBonusLayerArr[index];
    // Both buttons are found by child name on the layer.
    Button btnVideo = layer.transform.FindChild("VideoBonusBtn").gameObject.GetComponent<Button>();
    Button btnCollect = layer.transform.FindChild("TimeBonusCollectBtn").gameObject.GetComponent<Button>();


    btnVideo.interactable = active;
    btnCollect.interactable = active;


    // Listeners are replaced on each call so repeated calls do not stack clicks.
    btnVideo.onClick.RemoveAllListeners();
    btnVideo.onClick.AddListener(() =>
    {
      
        EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);

        AdsManager.instance.PlayAdvertise(fBWatchingVideoView, new Button[] { btnVideo }, BonusType.TimeBonus);
      }
    );

    btnCollect.onClick.RemoveAllListeners();
    btnCollect.onClick.AddListener(() =>
    {
      LogManager.D("btnCollect");
      EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
      StartCoroutine(Collect(index, false, string.Empty));
    }
    );
      
  }


  private IEnumerator Collect(int index, bool isViewAd, string viewAdType)
  {
    yield return null;

    LogManager.D("Collect, index : " + index);
    LogManager.D("Collect, isViewAd : " + isViewAd);
    LogManager.D("Collect, viewAdType : " + viewAdType);

    // Clearing bean makes the next check ask the server, which then knows this step was collected.
    bean = null;
    try
    {

      CompleteCallback callback = new CompleteCallback();

      callback.SetParseCallback(delegate (int returnCode, object obj)
      {

        LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);

        // Any other return code shows nothing and leaves the pop-up open.
        if (returnCode == CompleteCallback.OK)
        {
          if (isViewAd && popupAdViewResultController != null)
          {
            // The ad result shows coins times multiplier: 1000 coins with VideoBonus 2 gives 2000.
            // The entity is looked up by stepID, not by index.
            BonusEntity entity = LocalDataService.GetInstance().GetBonusEntity(BonusType.BonusGame, stepID);
            long bonus = entity.BonusCoins * entity.VideoBonus;
            popupAdViewResultController.ShowResultViewAds(this, bonus);
          }
          else
          {
            FinishTimeBonus(index);
          }
        }
      });
      StartCoroutine(timeBonusService.CollectBonus(stepID, isViewAd, viewAdType, callback));

      LogManager.D("isViewAd : " + isViewAd);

      LogManager.D("popupAdViewResultController : " + (popupAdViewResultController == null ? "null" : "ok"));
    }
    catch (System.Exception e)
    {
      LogManager.D("Collect, e : " + e.ToString());
    }
  }

  private void FinishTimeBonus(int index)
  {
    BalanceController.instance.SetBindingPointBalance();
    LobbyStageController.instance.PopupHideBlackBase();

    TimeBonusCanBean waitingBean = new TimeBonusCanBean();
    waitingBean.isCanBonus = false;
    // A waiting state stamped now disables the bonus button and shows the full interval on the
    // timer.
    waitingBean.lastDateTime = System.DateTime.Now;
    SetActiveBtnTimeBonus(waitingBean);

    SetActiveLayer(index, false);
    // Hide runs right after, so the check half a second later finds the pop-up closed and asks the
    // server.
    StartCoroutine(CheckTimeBonus(0.5f));
    Hide();
  }

  private void onStartAdViewResult()
  {
    if (LobbySoundController.instance != null)
    {
      LobbySoundController.instance.Pause();
    }
  }

  public void onFinishAdViewResult()
  {
    // Subscribed to OnFinishAdViewResult; the collected layer is stepID - 1.
    FinishTimeBonus(stepID - 1);

    if (LobbySoundController.instance != null)
    {
      LobbySoundController.instance.ReStart();
    }

  }

  public bool CheckPopupClose()
  {
    bool result = false;
    if (objPopup.activeSelf)
    {
      result = true;
      Hide();
    }

    return result;
  }


  private void OnFinishedAdvertiseViewResult(string adViewType)
  {
    LogManager.D("OnFinishedAdvertiseViewResult, adViewType : " + adViewType);

    // An ad has finished: the current step is collected with the ad's type, which leads to the
    // result pop-up on success.
    int index = (stepID - 1);
    StartCoroutine(Collect(index, true, adViewType));
  }

}
