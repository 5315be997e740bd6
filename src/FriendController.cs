/*
 * Drives a bottom panel of friend slots that DOTween slides up and down, filled from a friend list
 * fetched through FriendService. Start waits for UserController, wires the buttons and requests
 * the list, and the request's callback stores it and has SetDataBinding paint the StageFriends
 * slots. Show and Close share clickType as a busy flag: each sets it to ING, moves bottomFrame by
 * PopupOnOffDistance relative to where it is, and ChangeBottomFrameArrowButton sets it back to END
 * after PopupOnOffTime. When Show gets a callback, it also plays the first friend's character,
 * raises OnCharacterChangeState, uses that friend's chance through UseChanceFriend and reports the
 * friend count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FriendController : MonoBehaviour, LoadingInitializer
{

	/// <summary>
	/// Set by the first Awake only, so later instances leave it pointing at the first one.
	/// </summary>
	public static FriendController instance;

	public GameObject bgBlack;
	public GameObject bottomFrame;
	public Button btnArrowUp;
	public Button btnArrowDown;
	public GameObject[] StageFriends;
	public Button btnInviteFriend;
	public Button btnBet;

	public GameObject friendCharacter;
	public GameObject[] friendCharacterList;
	public PopupFriendController popupFriendController;

	/// <summary>
	/// Show adds this to the local Y and Close subtracts it, both relative to the current position,
	/// so the frame only returns to its start when each Show is matched by a Close.
	/// </summary>
	public float PopupOnOffDistance = 81.0f;
	/// <summary>
	/// Slide duration, and also how long ChangeBottomFrameArrowButton waits before clearing the
	/// busy flag.
	/// </summary>
	public float PopupOnOffTime = 1.0f;

	/// <summary>
	/// ING while a slide is running and END otherwise; Show and Close return early on ING.
	/// </summary>
	private EnumClickType clickType = EnumClickType.END;

	private Animator animator;

	private FriendService friendService;

	/// <summary>
	/// Null until the first fetch returns OK; index 0 is the friend whose chance is used next.
	/// </summary>
	private List<Parse.ParseUser> friendList;

	private bool initialized;
	/// <summary>
	/// When false, the arrow buttons are hidden and isFriendOpen decides whether Show and Close may
	/// run; when true, the arrows' active state decides it.
	/// </summary>
	private bool isViewFriendArrow;

	private bool isFriendOpen = false;

	/// <summary>
	/// Raised with ATTACK_READY once Show has revealed the friend character.
	/// </summary>
	public static event System.Action<EnumCharacterState> OnCharacterChangeState;

    private void Awake()
    {
        if (instance == null)
            instance = this;

        // Adds a FriendService at runtime if none has been assigned yet.
        if (friendService == null)
            friendService = gameObject.AddComponent<FriendService>();
    }

    // Use this for initialization
    private IEnumerator Start()
    {
		initialized = false;

		// Polls once per frame until UserController exists, so no fetch starts before it.
		while (UserController.instance == null)
		{
			yield return null;
		}

        _initAddListener();

        GetFriendUserList_Chance();

        // Set once the request has started, not once it has returned, so friendList can still be
        // null here and GetCountOfFriend then gives -1.
        initialized = true;
	}

	public bool Initialized()
	{
		return initialized;
	}

    private void _initAddListener()
    {
        // Show restarts this animator and Close disables it.
        animator = StageFriends[0].transform.FindChild("FriendInfo").gameObject.GetComponent<Animator>();

		if (!isViewFriendArrow)
		{
			if (btnArrowUp != null)
				btnArrowUp.gameObject.SetActive(false);

			if (btnArrowDown != null)
				btnArrowDown.gameObject.SetActive(false);
		}
		else
		{
			btnArrowUp.onClick.AddListener(() => {
				StartCoroutine(Show(true, null));
			});

			btnArrowDown.onClick.AddListener(() => {
				Close();
			});

			btnInviteFriend.onClick.AddListener(() => {
				ShowPopupFriendInvite();
			});
		}
	}

	public int GetCountOfFriend()
	{
		// -1 means the list was never loaded, which differs from 0, a loaded empty list; Show only
		// plays the character when the count is above 0.
		int count = -1;
		if (friendList != null)
		{
			count = friendList.Count;
		}
		return count;
	}

	/// <summary>
	/// Falls back to 1 when there is no friend or the first friend's ID is below 1, so that minus
	/// one still gives a valid index 0.
	/// </summary>
	public int GetCurrentCharacterID()
	{
        if (friendList == null || friendList.Count < 1)
            return 1;

        Parse.ParseUser user = friendList[0];

        // Example: characterID 3 selects index 2 of friendCharacterList, and 0 or below becomes 1,
        // which selects index 0.
        int characterID = ParseHelper.GetInteger(user, "characterID");

        return (characterID < 1) ? 1 : characterID;
    }

	public IEnumerator Show(bool isShowBgBlack, CompleteCallback callback)
	{
		// Waits one frame before checking the guards.
		yield return null;

		if (isViewFriendArrow)
		{
			// In arrow mode an active down arrow means the panel is already open.
			if (clickType == EnumClickType.ING || btnArrowDown.IsActive())
			{
				yield break;
			}
		}
		else
		{
			if (clickType == EnumClickType.ING || isFriendOpen == true)
			{
				yield break;
			}
		}

        // Refetches on every open, but the result arrives later, so the count read below can still
        // come from the previous list.
        GetFriendUserList_Chance();

		isFriendOpen = true;

        clickType = EnumClickType.ING;

		if (isShowBgBlack)
			bgBlack.SetActive(true);

		if (btnBet != null && btnBet.gameObject.activeSelf)
			btnBet.gameObject.SetActive(false);

		bottomFrame.transform.DOLocalMoveY(PopupOnOffDistance, PopupOnOffTime).SetRelative();

		if (callback == null)
		{
			// Without a callback, the arrow swap runs in the background and Show ends here.
			StartCoroutine(ChangeBottomFrameArrowButton(true));
		}
		else
		{
			yield return StartCoroutine(ChangeBottomFrameArrowButton(true));
			yield return new WaitForSeconds(0.3f);

			int countOfFriend = GetCountOfFriend();

			if (countOfFriend > 0)
            {
                // Bounds check on the ID: characterID 3 needs at least three entries.
                if (friendCharacterList.Length > GetCurrentCharacterID() - 1)
                {
                    animator.enabled = true;
                    animator.Rebind();

                    yield return new WaitForSeconds(2.1f);

                    friendCharacter.SetActive(true);
                    if (friendCharacterList[GetCurrentCharacterID() - 1] != null && friendCharacterList[GetCurrentCharacterID() - 1].activeSelf == false)
                    {
                        // The parent is switched on as well, so the character shows even when its
                        // container was hidden.
                        friendCharacterList[GetCurrentCharacterID() - 1].transform.parent.gameObject.SetActive(true);
                        friendCharacterList[GetCurrentCharacterID() - 1].SetActive(true);
                    }
                    else
                    {
                        LogManager.D("friendCharacterList check please~~~");
                    }

                    if (OnCharacterChangeState != null)
                        OnCharacterChangeState(EnumCharacterState.ATTACK_READY);

                    yield return new WaitForSeconds(0.6f);

                    // Starts using the first friend's chance; that friend leaves the list only
                    // later, in the service callback.
                    UseChanceFriend();
                }
			}

			if (callback != null) {
				// The count was taken before UseChanceFriend ran, so it still includes the friend
				// just used, and it is -1 if the list never loaded.
				callback.Complete(countOfFriend);
			}
		}
	}

	public void Close()
	{
		if (isViewFriendArrow)
		{
			// In arrow mode an active up arrow means the panel is already closed.
			if (clickType == EnumClickType.ING || btnArrowUp.IsActive())
			{
				return;
			}
		}
		else
		{
			if (clickType == EnumClickType.ING || isFriendOpen == false)
			{
				return;
			}
		}

		isFriendOpen = false;

		clickType = EnumClickType.ING;

		// Stops the animator and hides every active character so that the next Show starts from a
		// hidden state.
		animator.enabled = false;
		friendCharacter.SetActive(false);
        
		foreach (GameObject current in friendCharacterList)
		{
			if (current != null && current.activeSelf == true)
			{
				current.SetActive(false);
			}
			else
			{
				LogManager.D("friendCharacterList check please~~~");
			}
		}

		bottomFrame.transform.DOLocalMoveY(-PopupOnOffDistance, PopupOnOffTime).SetRelative();
		StartCoroutine(ChangeBottomFrameArrowButton(false));

		// Drops the handler that ShowPopupFriendInvite added, so friend-list changes stop
		// triggering refetches once the panel is closed.
		if (PopupFriendController.instance != null)
			PopupFriendController.instance.OnChangeUserFriendList -= this.OnChangeUserFriendList;
	}

	/// <summary>
	/// Returns true as soon as the request starts; the used friend leaves the list only when the
	/// service calls back with OK.
	/// </summary>
	public bool UseChanceFriend()
	{
        if (GetCountOfFriend() < 1)
            return false;

        // Captured so that the callback removes this same user object.
        Parse.ParseUser user = friendList[0];

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object obj) => {
			if (returnCode == CompleteCallback.OK)
				friendList.Remove(user);

			// Rebinds whatever the return code is, so the slots match the list as it now stands.
			SetDataBinding(friendList);
		});

        StartCoroutine(friendService.InsertChance(user, callback));

		return true;
    }

    public void DisableButton()
	{
		if (isViewFriendArrow)
		{
			if (btnArrowUp != null)
				btnArrowUp.interactable = false;

			if (btnArrowDown != null)
				btnArrowDown.interactable = false;
		}
	}

	public void EnableButton()
	{
		if (isViewFriendArrow)
		{
			if (btnArrowUp != null)
				btnArrowUp.interactable = true;

			if (btnArrowDown != null)
				btnArrowDown.interactable = true;
		}
	}

    private void GetFriendUserList_Chance()
	{
        // A non-OK return code leaves friendList as it was.
        try
        {
            CompleteCallback callback = new CompleteCallback();
            callback.SetParseCallback((int returnCode, object obj) => {
                LogManager.D("GetFriendUserList_Chance , returnCode : " + returnCode);
                if (returnCode == CompleteCallback.OK)
                {
                    friendList = (List<Parse.ParseUser>)obj;
                    // 프렌드 리스트 binding
                    SetDataBinding(friendList);
                }
            });

            StartCoroutine(friendService.GetFriendUserList_Chance(false, callback));
        }
        catch (System.Exception e)
        {
            LogManager.D(e.ToString());
        }
    }

	private void SetDataBinding(List<Parse.ParseUser> friendList)
	{
        int i = 0;

        LogManager.D("SetDataBinding , friendList : " + (friendList == null ? "null" : friendList.Count.ToString()));

        Image StageFriendBase = null;
		Image character = null;
		Text txtLevel = null;
		Text txtUserName = null;
		Text txtTimer = null;
		Button btnInviteFriendAdd = null;
		ChanceFriendView chanceFriendView = null;
		// First pass resets all slots: slot 0 shows the remaining time, and the others show an
		// invite button and are dimmed.
		for (int j = 0; j < StageFriends.Length; j++)
		{
			chanceFriendView = StageFriends[j].GetComponent<ChanceFriendView>();

			StageFriendBase = chanceFriendView.StageFriendBase;
			txtLevel = chanceFriendView.txtLevel;
			txtUserName = chanceFriendView.txtUserName;
			txtTimer = chanceFriendView.txtTimer;
			btnInviteFriendAdd = chanceFriendView.btnInviteFriend;

			if (j == 0)
			{
				txtTimer.text = FormatUtils.StringRemainTime();
				txtTimer.gameObject.SetActive(true);
				btnInviteFriendAdd.gameObject.SetActive(false);
			}
			else
			{
				btnInviteFriendAdd.gameObject.SetActive(true);
				// The earlier binding's listener is removed first, so one click opens the popup once.
				btnInviteFriendAdd.onClick.RemoveAllListeners();
				btnInviteFriendAdd.onClick.AddListener(() => {
					ShowPopupFriendInvite();
				});
			}
			Color clr = StageFriendBase.color;
			// Full brightness for slot 0 and 0.6 grey for the others; alpha is kept.
			clr.b = (j == 0) ? 1f : 0.6f;
			clr.g = (j == 0) ? 1f : 0.6f;
			clr.r = (j == 0) ? 1f : 0.6f;
			StageFriendBase.color = clr;
        }

        // With no friends, slot 0 is blanked and dimmed as well, keeping the timer from the first
        // pass.
        if (friendList == null || friendList.Count < 1)
		{
			chanceFriendView = StageFriends[0].GetComponent<ChanceFriendView>();

			StageFriendBase = chanceFriendView.StageFriendBase;
			txtLevel = chanceFriendView.txtLevel;
			txtUserName = chanceFriendView.txtUserName;

			txtLevel.text = string.Empty;
			txtUserName.text = string.Empty;
			
			Color clr = StageFriendBase.color;
			clr.b = 0.6f;
			clr.g = 0.6f;
			clr.r = 0.6f;

			StageFriendBase.color = clr;
			
			return;
		}

		string userName = string.Empty;
		string nickName = string.Empty;

		foreach (var user in friendList) {
			// Binds only the first three friends, indices 0 to 2; the fourth ends the method.
			if (i > 2)
			{
				return;
			}

			chanceFriendView = StageFriends[i].GetComponent<ChanceFriendView>();

			StageFriendBase = chanceFriendView.StageFriendBase;
			character = chanceFriendView.character;
			txtLevel = chanceFriendView.txtLevel;
			txtUserName = chanceFriendView.txtUserName;
			txtTimer = chanceFriendView.txtTimer;

			if (character != null)
			{
				int characterID = ParseHelper.GetInteger(user, "characterID");
				// Same clamp as GetCurrentCharacterID, so imgCharacterArr_Friend is read at
				// characterID minus 1.
				characterID = (characterID < 1) ? 1 : characterID;
                LogManager.D("characterID : " + characterID);
				if (CharacterView.instance.imgCharacterArr_Friend != null && CharacterView.instance.imgCharacterArr_Friend.Length > characterID - 1)
				{
					character.sprite = CharacterView.instance.imgCharacterArr_Friend[characterID - 1];

					if (chanceFriendView.characterEff != null)
						chanceFriendView.characterEff.sprite = character.sprite;
				}
				else
				{
					LogManager.D("imgCharaterArr/characterID check please");
				}
			}

			btnInviteFriendAdd = chanceFriendView.btnInviteFriend;

			txtLevel.text = "LV " + ParseHelper.GetLong(user, "level");

			userName = ParseHelper.GetString(user, "username", string.Empty);
			nickName = ParseHelper.GetString(user, "nickName", string.Empty);

			// The nickname is preferred, with the username used when the nickname is empty.
			txtUserName.text = string.IsNullOrEmpty(nickName) ? userName : nickName;
			// A filled slot hides its timer and invite button and goes back to full brightness.
			txtTimer.gameObject.SetActive(false);
			btnInviteFriendAdd.gameObject.SetActive(false);
			
			Color clr = StageFriendBase.color;
			clr.b = 1f;
			clr.g = 1f;
			clr.r = 1f;

			StageFriendBase.color = clr;

			i++;
		}

	}

    /// <summary>
    /// Waits for the slide to end, then clears the busy flag so Show and Close work again.
    /// </summary>
    private IEnumerator ChangeBottomFrameArrowButton(bool isActive)
    {
        yield return new WaitForSeconds(PopupOnOffTime);

        if (isViewFriendArrow)
        {
            btnArrowDown.gameObject.SetActive(isActive);
            btnArrowUp.gameObject.SetActive(!isActive);
        }

        // Clears the busy flag only after the slide time, so Show and Close are blocked during the
        // move.
        clickType = EnumClickType.END;

        // bgBlack is hidden only on close, while btnBet is shown when the panel is closed and
        // hidden when it is open.
        if (!isActive)
            bgBlack.SetActive(false);

        if (btnBet != null)
            btnBet.gameObject.SetActive(!isActive);
    }

	private void ShowPopupFriendInvite()
	{
		if (popupFriendController == null)
		{
			LogManager.D("popupFriendController is null");
			return;
		}

		try
		{
			// Opens the popup on its find tab by turning the other two toggles off first.
			popupFriendController.gameObject.SetActive(true);
			popupFriendController.tabFriendList.GetComponent<Toggle>().isOn = false;
			popupFriendController.tabFriendRequst.GetComponent<Toggle>().isOn = false;
			popupFriendController.tabFriendFind.GetComponent<Toggle>().isOn = true;

			popupFriendController.OpenTabFind(true);

			// Later friend-list changes refetch the chance list until Close unsubscribes.
			if (PopupFriendController.instance != null)
				PopupFriendController.instance.OnChangeUserFriendList += this.OnChangeUserFriendList;
		}
		catch (System.Exception ex) {
			LogManager.E(ex.ToString());
		}
	}

	private void OnChangeUserFriendList()
	{
		LogManager.D("OnChangeUserFriendList");

		// Empties the list before requesting a fresh one; the slots are rebound only when that
		// request returns OK.
		friendList.Clear();

		GetFriendUserList_Chance();
	}

}
