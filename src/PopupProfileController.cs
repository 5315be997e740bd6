/*
 * Shows the signed-in user's stats and lets them pick one of the characters they own. Start waits
 * for UserController's user model, fills the labels and selects the saved character through
 * InitSetData, then rebuilds the listeners. Listeners are added on enable and removed on disable,
 * so hiding the pop-up also detaches them. Picking a character writes its ID to the user model,
 * saves it and raises onChangeCharacter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class PopupProfileController : MonoBehaviour, PopupOnOff
{
  public static PopupProfileController instance;
  public static Action onChangeCharacter;

  public Text txtUserID;
  public Text txtUserPoint;
  public Text txtUserLevel;
  public Text txtUserTotalWin;
  public Text txtUserBiggestWin;
  public Text txtUserTotalSpin;
  public Text txtUserSpinWon;
  public Button btnClose;

  public Toggle[] tgCharacters;
  public Image[] imgCharacterEnable;
  public Image[] imgCharacterDisable;
  public GameObject[] itemList;

  private UserService userService;
  private List<UserCharacterModel> characterList;


  private void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }
  }

  private IEnumerator Start()
  {
    
    // Checks once per frame until both the controller and its user model exist, because
    // InitSetData and the character list read them.
    while (UserController.instance == null || UserController.instance.UserModel == null)
    {
      yield return null;
    }
    
    if (userService == null)
      userService = UserService.instance;

    characterList = UserController.instance.CharacterList;
    InitSetData();
    // OnEnable ran before Start and already added listeners; removing them first keeps each
    // control from holding two, and the re-add now sees characterList to unlock owned characters.
    _removeAddListener();
    _initAddListener();

  }

  public void OnEnable()
  {
    _initAddListener();
  }

  public void OnDisable()
  {
    _removeAddListener();
  }

  private void _initAddListener()
  {
    btnClose.onClick.AddListener(delegate ()
    {
      BalanceController.instance.ClearNonActionCount();
      Hide();
    });

    // Every toggle starts locked; only characters found in characterList are unlocked below.
    foreach (Toggle tg in tgCharacters)
    {
      tg.interactable = false;
    }

    if (tgCharacters != null && tgCharacters.Length > 0)
    {
      int count = 1;
      foreach (Toggle tg in tgCharacters)
      {
        // IDs follow toggle position from 1: the third toggle gets characterID 3 and index 2.
        // These per-iteration copies give each listener its own values.
        int characterID = count;

        int index = characterID - 1;
        LogManager.D("myCharacterID : " + characterID);
        LogManager.D("index : " + index);

        tg.onValueChanged.AddListener(delegate (bool isOn)
        {
          // Only the toggle turned on picks its character; the one turned off saves nothing.
          if (!isOn)
            return;

          LogManager.D("myCharacterID : " + characterID);
          BalanceController.instance.ClearNonActionCount();
          foreach (GameObject go in itemList)
          {
            go.SetActive(false);
          }

          // itemList is indexed by the same zero-based position, so it needs an entry for every
          // toggle.
          itemList[index].SetActive(true);
   
          UserController.instance.UserModel.characterID = characterID;
          UserController.instance.SaveUserInfo();
          
          if (onChangeCharacter != null)
          {
            onChangeCharacter();
          }
          
        });
        count++;
      }


      if (characterList != null && characterList.Count > 0)
      {
        for (int i = 0; i < characterList.Count; i++)
        {
          // Character IDs are one-based: an owned character with ID 2 unlocks tgCharacters[1] and
          // swaps its disabled image for the enabled one.
          int index = characterList[i].characterID - 1;

          tgCharacters[index].interactable = true;
          imgCharacterEnable[index].gameObject.SetActive(true);
          imgCharacterDisable[index].gameObject.SetActive(false);
        }
      }
    }

  }

  private void _removeAddListener()
  {

    btnClose.onClick.RemoveAllListeners();

    if (tgCharacters != null && tgCharacters.Length > 0)
    {
      foreach (Toggle tg in tgCharacters)
      {
        tg.onValueChanged.RemoveAllListeners();
      }
    }
  }

  void Hide()
  {
    LobbyStageController.instance.PopupHideBlackBase();
    // Deactivating the object triggers OnDisable, which removes the listeners.
    gameObject.SetActive(false);
  }

  public void InitSetData()
  {
    UserModel userModel = UserController.instance.UserModel;

    LogManager.D("userModel : " + userModel.ToString());

    txtUserID.text = userModel.nickName;
    txtUserPoint.text = "$ " + FormatUtils.GetNumberMK(userModel.UserCoins);
    txtUserLevel.text = FormatUtils.GetNumberMK(userModel.level);
    txtUserTotalWin.text = FormatUtils.GetNumberMK(userModel.totalWinPoint);
    txtUserBiggestWin.text = FormatUtils.GetNumberMK(userModel.biggestWinPoint);
    txtUserTotalSpin.text = FormatUtils.GetNumberMK(userModel.totalSpinCount);
    txtUserSpinWon.text = FormatUtils.GetNumberMK(userModel.winCount);
    SetDataBind_Character();

    gameObject.SetActive(true);
  }


  void SetDataBind_Character()
  {
    // Stays 1 when there are no toggles, so the first item is shown.
    int characterID = 1;

    if (tgCharacters != null && tgCharacters.Length > 0)
    {
      foreach (Toggle tg in tgCharacters)
      {
        // Setting isOn fires onValueChanged when listeners are attached; a toggle turned on saves
        // the user and raises onChangeCharacter.
        tg.isOn = false;
      }

      characterID = UserController.instance.UserModel.characterID;
      LogManager.D("characterID : " + characterID);
      // The saved ID is one-based: characterID 2 turns on tgCharacters[1].
      tgCharacters[characterID - 1].isOn = true;
    }

    foreach (GameObject go in itemList)
    {
      go.SetActive(false);
    }

    itemList[characterID - 1].SetActive(true);

  }

  public bool CheckPopupClose()
  {

    // True only when the pop-up was open and has just been hidden; false means nothing was closed.
    bool result = false;
    if (gameObject.activeSelf)
    {
      result = true;
      Hide();
    }

    return result;
  }
}
