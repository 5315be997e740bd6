/*
 * Runs the lobby's start-up pop-ups one after another. StartCheckPopup fills a queue of checks
 * when BuildSettings.IS_INIT_LOBBY is set and arms the first step; Update then takes the head of
 * the queue, runs its check and removes it. Each check either skips, hiding its progress indicator
 * and arming the next step after nextNonWaitTime, or shows its pop-up and arms the next step from
 * that pop-up's close callback after nextWaitTime. onFinishPopupSystem is raised once, when the
 * queue is found empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System.Linq;

/// <summary>
/// 시스템으로 띄워지는 팝업들을 순서대로 처리한다.
/// 순서 - 1. 웰컴보너스 체크 - 
/// </summary>
public class PopupSystemController : MonoBehaviour
{

  public static PopupSystemController instance;

  /// <summary>
  /// Pending checks in run order; index 0 runs next.
  /// </summary>
  private List<EnumSystemPopupType> list = new List<EnumSystemPopupType>();

  public PopupWelcomeController popupWelcomeController;
  public PopupFreePackageController popupFreePackageController;
  public PopupLobbyShopController popupLobbyShopController;
  public PopupPushGiftController popupPushGiftController;
  public PopupRouletteController popupRouletteController;

  /// <summary>
  /// Seconds to wait before the next check after a pop-up closes; nextNonWaitTime is the shorter
  /// wait after a skipped check.
  /// </summary>
  private float nextWaitTime = 0.3f;
  private float nextNonWaitTime = 0.2f;


  /// <summary>
  /// Set by ReadyNext; Update clears it before dispatching, so each ReadyNext runs at most one
  /// check.
  /// </summary>
  private bool isReadyOpen;

  /// <summary>
  /// Set when onFinishPopupSystem is raised, so the ReadyNext after the last pop-up closes does not
  /// raise it again.
  /// </summary>
  private bool isFinishPopupSystem;

  private TimeBonusService timeBonusService;
  private LobbyNewMarkBean bean;

  public Action onFinishPopupSystem;

  private void Awake()
  {
    LogManager.D("PopupSystemController, Awake");
    if (instance == null)
    {
      instance = this;
    }
  }

  private void Start()
  {
    

    if (timeBonusService == null)
    {
      timeBonusService = TimeBonusService.instance;
    }

    if (timeBonusService == null)
    {
      // Falls back to a TimeBonusService on the same GameObject when no shared instance exists.
      timeBonusService = gameObject.GetComponent<TimeBonusService>();
    }

  }

  private void Update()
  {
    if(!isReadyOpen)
    {
      return;
    }

    isReadyOpen = false;

    if (list.Count > 0)
    {
      EnumSystemPopupType systemPopupType = list[0];
      LogManager.D("PopupSystemController, systemPopupType : " + systemPopupType);

      // The progress indicator is keyed by the check's name; the skip paths hide it with the same
      // key.
      ProgressUtils.instance.Show(systemPopupType.ToString());

      // 체크하여 열려야 할 팝업 열기
      if (systemPopupType == EnumSystemPopupType.CHECK_WELCOME_BONUS)
      {
        CheckWelcomeBonus();
      }
      else if(systemPopupType == EnumSystemPopupType.CHECK_FREE_PACKAGE_PAYMENT)
      {
        CheckExistPayment();
      }
      else if (systemPopupType == EnumSystemPopupType.CHECK_LOBBY_SHOP_PAYMENT)
      {
        CheckExistLobbyPayment();
      }
      else if (systemPopupType == EnumSystemPopupType.CHECK_RECEIVE_GIFT_FROM_CHARACTER)
      {
        CheckReceiveGiftFromCharacter();
      }
      else if (systemPopupType == EnumSystemPopupType.CHECK_DAILY_BONUS)
      {
        CheckDailyBonus();
      }

      // The head is removed as soon as its check starts, while that check's pop-up may still be
      // open.
      list.RemoveAt(0);
    }

    // Runs in the same Update that dispatched the last check, so onFinishPopupSystem is raised
    // when the last check starts rather than when its pop-up closes; with an empty queue it is
    // raised on the first armed frame.
    if(list.Count == 0 && !isFinishPopupSystem)
    {
      isFinishPopupSystem = true;
      if(isReadyOpen)
      {
        isReadyOpen = false;
      }

      if (onFinishPopupSystem != null)
        onFinishPopupSystem();
    }
  }

  
  public void StartCheckPopup(LobbyNewMarkBean bean)
  {
    this.bean = bean;

    InitSetPopupOrderby();

    // The ad view count is requested alongside; nothing here waits for it.
    StartCoroutine(timeBonusService.AsyncCountOfAdView());

    StartCoroutine(ReadyNext(nextWaitTime));
  }

  /// <summary>
  /// 팝업 순서 설정
  /// </summary>
  private void InitSetPopupOrderby()
  {
    if (BuildSettings.instance.IS_INIT_LOBBY)
    {
      list.Add(EnumSystemPopupType.CHECK_WELCOME_BONUS);
      list.Add(EnumSystemPopupType.CHECK_FREE_PACKAGE_PAYMENT);
      list.Add(EnumSystemPopupType.CHECK_LOBBY_SHOP_PAYMENT);
      list.Add(EnumSystemPopupType.CHECK_RECEIVE_GIFT_FROM_CHARACTER);
      list.Add(EnumSystemPopupType.CHECK_DAILY_BONUS);


      LogManager.D("PopupSystemController, InitSetPopupOrderby size : " + list.Count);

      foreach (EnumSystemPopupType e in list)
      {
        LogManager.D("PopupSystemController, e : " + e);
      }
    }
  }

  private IEnumerator ReadyNext(float time)
  {
    // Waits one frame and then the given seconds before letting Update run the next check.
    yield return null;
    LogManager.D("ReadyNext");
    yield return new WaitForSeconds(time);
    isReadyOpen = true;
  }

  /// <summary>
  /// 웰컴보너스 팝업 체크
  /// </summary>
  private void CheckWelcomeBonus()
  {
    LogManager.D("PopupSystemController, CheckWelcomeBonus");
    // Reads isRegistBonus from the current Parse user; true means the sign-up bonus was already
    // received, so the pop-up is skipped.
    bool isBonus = ParseHelper.GetBool(ParseUser.CurrentUser, "isRegistBonus");
    if (isBonus)
    {
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_WELCOME_BONUS.ToString());
      // 가입 보너스를 받았다.
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }

    if (popupWelcomeController == null)
    {
      LogManager.D("popupWelcomeController is null");
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_WELCOME_BONUS.ToString());
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }
    popupWelcomeController.ShowDataBinding(delegate()
    {
      StartCoroutine(ReadyNext(nextWaitTime));
    });
  }

  private void CheckReceiveGiftFromCharacter()
  {
    LogManager.D("PopupSystemController, CheckReceiveGiftFromCharacter");

    // Skipped when no bean was passed, its characterID is below 1 (for example 0), or no gift
    // pop-up is assigned.
    if(bean == null || bean.characterID < 1 || popupPushGiftController == null)
    {
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_RECEIVE_GIFT_FROM_CHARACTER.ToString());
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }

    popupPushGiftController.ShowDataBinding(bean, delegate ()
    {
      StartCoroutine(ReadyNext(nextWaitTime));
    });
  }

  /// <summary>
  /// 구매후 지급되지 않은 지급 건이 있는지 확인 (웹에서 지급해주기 때문에 앱에서 구매 처리는 하지 않음)
  /// </summary>
  private void CheckExistPayment()
  {
    LogManager.D("PopupSystemController, CheckExistPayment");
    // Any count above zero skips the free-package pop-up; only users with zero payments see it.
    long noPagePaymentCount = UserController.instance.UserModel.paymentCount;
    if (noPagePaymentCount > 0)
    {
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_FREE_PACKAGE_PAYMENT.ToString());
      // 미지급건이 있으면 패킷 상품을 구매한 사람입니다.
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }
    if (popupFreePackageController == null)
    {
      LogManager.D("popupFreePackageController is null");
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_FREE_PACKAGE_PAYMENT.ToString());
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }
    popupFreePackageController.ShowDataBinding(delegate () {
      StartCoroutine(ReadyNext(nextWaitTime));
    });
  }

  private void CheckExistLobbyPayment()
  {
    LogManager.D("PopupSystemController, CheckExistLobbyPayment");
    if (popupLobbyShopController == null)
    {
      LogManager.D("popupLobbyShopController is null");
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_LOBBY_SHOP_PAYMENT.ToString());
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }
    popupLobbyShopController.ShowDataBinding(delegate () {
      StartCoroutine(ReadyNext(nextWaitTime));
    });
  }

  /// <summary>
  /// 매일 데일리보너스 했는지 체크하여 팝업 호출
  /// </summary>
  private void CheckDailyBonus()
  {
    LogManager.D("PopupSystemController, CheckDailyBonus");
    if (popupRouletteController == null)
    {
      ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_DAILY_BONUS.ToString());
      StartCoroutine(ReadyNext(nextNonWaitTime));
      return;
    }

    CompleteCallback parseCallback = new CompleteCallback();
    // Two server calls chained in callbacks: first the user's daily bonus records, then the bonus
    // codes for the next day. A failure at either step skips the roulette pop-up.
    parseCallback.SetParseCallback(delegate (int returnCode, object obj)
    {
      LogManager.D("timeBonusService.GetLastDailyBonus, returnCode : " + returnCode);

      if (returnCode == CompleteCallback.OK)
      {
        List<TimeBonusModel> localTimeBonusList = (List<TimeBonusModel>)obj;
        LogManager.D("timeBonusService.GetLastDailyBonus, obj : " + obj.ToString());
        LogManager.D("timeBonusService.GetLastDailyBonus, list : " + localTimeBonusList.Count);

        // The record count is the number of days already opened: with 3 records the next request
        // asks for day 4.
        int maxOpenDailyID = localTimeBonusList.Count;

        CompleteCallback dailyBonusCallback = new CompleteCallback();
        dailyBonusCallback.SetParseCallback(delegate (int returnCode02, object obj02)
        {
          LogManager.D("timeBonusService.GetDailyBonus, returnCode02 : " + returnCode02);
          if (returnCode02 == CompleteCallback.OK)
          {
            List<CodeDailyBonusModel> dailyBonusList = (List<CodeDailyBonusModel>)obj02;

            popupRouletteController.ShowDataBinding(localTimeBonusList, dailyBonusList, delegate ()
            {
              StartCoroutine(ReadyNext(nextWaitTime));
            });
          }
          else
          {
            ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_DAILY_BONUS.ToString());
            StartCoroutine(ReadyNext(nextNonWaitTime));
          }
        });
        StartCoroutine(timeBonusService.GetDailyBonus(maxOpenDailyID + 1, dailyBonusCallback));
      }
      else
      {
        ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_DAILY_BONUS.ToString());
        StartCoroutine(ReadyNext(nextNonWaitTime));
      }
    });
    StartCoroutine(timeBonusService.GetLastDailyBonus(parseCallback));
  }

}
