/*
 * Runs a friends popup with three tabs that share two list views. The friend list and incoming
 * requests draw into viewList, and find results draw into viewFindList. Enabling the component
 * wires up the tab toggles and buttons, and disabling removes those listeners and destroys the
 * rows. Each tab change starts a FriendService coroutine with a CompleteCallback. The reply stores
 * its list and rebuilds rows through SetDataBind, which also hooks each row's button to delete,
 * request, reject or accept. selectedTabIndex (0 list, 1 find, 2 requests) is the shared state
 * that decides which reply may draw and what a row click does, and two events tell other code when
 * the friend list or request count changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Parse;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PopupFriendController : MonoBehaviour, PopupOnOff
{
    /// <summary>
    /// Holds the first instance that ran Awake. A later instance never replaces it.
    /// </summary>
    public static PopupFriendController instance;

    /// <summary>
    /// Added to this GameObject in Awake when null. Every server call is one of its coroutines,
    /// started on this component.
    /// </summary>
    private FriendService friendService;
    public GameObject objPopup;
    public Toggle tabFriendList;
    public Toggle tabFriendFind;
    public Toggle tabFriendRequst;

    public GameObject layerList;
    public GameObject layerFindList;

    public GameObject viewList;
    public GameObject viewFindList;

    public GameObject userPrefab;

    public GameObject txtSearch;
    public Button btnSearch;
    public Button btnClosePopup;
    public GameObject newMark;

    /// <summary>
    /// Lists from the latest server reply for each tab. Delete, request, reject and accept edit
    /// them in place and then rebind the rows.
    /// </summary>
    private List<ParseUser> userFriendList;
    private List<ParseUser> userFindList;
    private List<ParseUser> userRequestToMeList;


    /// <summary>
    /// Backing delegates for the two events. Each is null while nothing is subscribed, so every
    /// invoke is guarded by a null check.
    /// </summary>
    private Action actionOnChangeUserFriendList;
    private Action<int> actionOnChangeUserFriendRequestCount;
    public event System.Action OnChangeUserFriendList
    {
        add
        {
            actionOnChangeUserFriendList += value;
        }
        remove
        {
            actionOnChangeUserFriendList -= value;
        }
    }
    
    /**
    * 유저 친구 요청 갯수 관련 이벤트
    */
    public event System.Action<int> OnChangeUserFriendRequestCount
    {
        add
        {
            actionOnChangeUserFriendRequestCount += value;
        }
        remove
        {
            actionOnChangeUserFriendRequestCount -= value;
        }
    }

    /// <summary>
    /// Set by the tab handlers, then read when a reply arrives and when a row is clicked. It
    /// therefore reflects the tab at that moment, not the tab at the time of the request.
    /// </summary>
    private int selectedTabIndex;

    /// <summary>
    /// Latest count shown on newMark. It is lowered locally after a friend request whose reply
    /// carries data.
    /// </summary>
    private int requestedNewCount;
    /**
	 * Awake
	 * */
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (friendService == null)
        {
            friendService = gameObject.AddComponent<FriendService>();
        }
        LogManager.D("PopupFriendController, Awake ");
    }

    /**
	 * OnEnable
	 * */
    public void OnEnable()
    {
        // Listeners are added on every enable and cleared in OnDisable. Without that removal, each
        // reopen would add another copy of every handler.
        _initAddListener();
    }
    /**
	 * OnDisable
	 * */
    public void OnDisable()
    {
        // Any exception from listener removal or row cleanup is logged and swallowed, so disabling
        // always finishes.
        try
        {
            _removeAddListener();
            deleteChildView(viewList);
            deleteChildView(viewFindList);
        }
        catch (Exception ex)
        {
            LogManager.D(ex.ToString());
        }
    }


    private void _initAddListener()
    {
        // Fetched once and captured by the search handler, which reads the text's current value at
        // click time.
        Text searchText = txtSearch.gameObject.GetComponent<Text>();


        // Each enable resets to the friend list tab. No listeners are attached yet, so these isOn
        // assignments run no tab handler.
        selectedTabIndex = 0;

        tabFriendList.isOn = true;
        tabFriendFind.isOn = false;
        tabFriendRequst.isOn = false;

        layerList.SetActive(true);
        layerFindList.SetActive(false);

        // Runs for both on and off: the layers follow isOn either way, but only turning on plays
        // the click, sets index 0 and reloads from the server.
        tabFriendList.onValueChanged.AddListener(delegate(bool isOn)
        {
            layerList.SetActive(isOn);
            layerFindList.SetActive(!isOn);

            BalanceController.instance.ClearNonActionCount();

            if (isOn)
            {
                if (EventSoundController.instance != null)
                {
                    EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
                }
                selectedTabIndex = 0;
                GetFriendUserList(true);
            }
        });

        tabFriendFind.onValueChanged.AddListener(delegate(bool isOn)
        {
            BalanceController.instance.ClearNonActionCount();
            OpenTabFind(isOn);
        });

        // Requests reuse layerList because they are drawn into viewList, the same view as friends.
        tabFriendRequst.onValueChanged.AddListener(delegate(bool isOn)
        {
            BalanceController.instance.ClearNonActionCount();

            layerList.SetActive(isOn);
            layerFindList.SetActive(!isOn);

            if (isOn)
            {
                if (EventSoundController.instance != null)
                {
                    EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
                }
                selectedTabIndex = 2;
                GetFriendUserList_RequestToMe();

            }
        });

        // Searches with the field's text at click time. Passing false marks the call as a search
        // rather than a tab switch.
        btnSearch.onClick.AddListener(delegate()
       {
           BalanceController.instance.ClearNonActionCount();

           if (EventSoundController.instance != null)
           {
               EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
           }
           string txt = searchText.text;

           LogManager.D("txt : " + txt);

           GetFriendUserList_Find(txt,false);
       });

        btnClosePopup.onClick.AddListener(delegate()
        {
            BalanceController.instance.ClearNonActionCount();
            Hide();
        });
    }

    /**
     * Hide
     * */
    private void Hide()
    {
        // The popup also opens in a stage, where there is no lobby.
        if (LobbyStageController.instance != null)
            LobbyStageController.instance.PopupHideBlackBase();
        objPopup.SetActive(false);
    }



    /// <summary>
    /// RemoveAllListeners clears every runtime listener on these events, not only the ones added in
    /// _initAddListener.
    /// </summary>
    private void _removeAddListener()
    {
        var toogleList = tabFriendList.gameObject.GetComponent<Toggle>();
        var toggleFind = tabFriendFind.gameObject.GetComponent<Toggle>();
        var toggleRequst = tabFriendRequst.gameObject.GetComponent<Toggle>();
        var buttonSearch = btnSearch.gameObject.GetComponent<Button>();

        toogleList.onValueChanged.RemoveAllListeners();
        toggleFind.onValueChanged.RemoveAllListeners();
        toggleRequst.onValueChanged.RemoveAllListeners();

        buttonSearch.onClick.RemoveAllListeners();
        btnClosePopup.onClick.RemoveAllListeners();
    }


    /// <summary>
    /// Loads the friend list without updating the new-request mark.
    /// </summary>
    public void GetFriendUserList(bool isProgress)
    {
        GetFriendUserList(isProgress, null);
    }

    /// <summary>
    /// Setting isOn raises onValueChanged when the value actually changes, so while listeners are
    /// attached this can run the tab handlers. selectedTabIndex is not set here, so the reply only
    /// draws if it is already 0.
    /// </summary>
    public void GetFriendUserList(bool isProgress, LobbyNewMarkBean newMarkBean)
    {
        // A caller-supplied count updates newMark before the list loads.
        if (newMarkBean != null)
        {
            SetNewMark(newMarkBean.countOfRequest);
        }

        tabFriendList.isOn = true;
        tabFriendFind.isOn = false;
        tabFriendRequst.isOn = false;

        layerList.SetActive(true);
        layerFindList.SetActive(false);

        // Both views are emptied before the request, so no stale rows show while the reply is
        // pending.
        deleteChildView(viewList);
        deleteChildView(viewFindList);

        CompleteCallback completeCallback = new CompleteCallback();
        completeCallback.SetParseCallback(delegate(int returnCode, object obj)
        {

            LogManager.D("PopupFriendController, returnCode : " + returnCode);

            // The reply object is cast to List<ParseUser>; any other type throws inside this
            // callback.
            userFriendList = (List<ParseUser>)obj;

            // The list is stored before this check, so it is kept even when there is no view to
            // draw into or another tab was chosen before the reply.
            if (viewList == null || userPrefab == null || selectedTabIndex != 0)
            {
                LogManager.D("viewList == null || userPrefab == null");
                return;
            }


            SetDataBind(viewList, userFriendList);
        });

        // isProgress is passed unchanged to the service.
        StartCoroutine(friendService.GetFriendUserList(isProgress, completeCallback));
    }


    /// <summary>
    /// Opening the find tab runs an empty-name query, flagged by tabMove true.
    /// </summary>
    public void OpenTabFind(bool isOn)
    {
        layerList.SetActive(!isOn);
        layerFindList.SetActive(isOn);

        if (isOn)
        {
            if (EventSoundController.instance != null)
            {
                EventSoundController.instance.Play(EventSoundController.AUDIO_TYPE.CLICK);
            }
            selectedTabIndex = 1;
            GetFriendUserList_Find(string.Empty,true);
        }
    }

    /// <summary>
    /// Each call clears the previous results, empties both views and queries by userName. An empty
    /// name comes from opening the tab rather than from the search button.
    /// </summary>
    private void GetFriendUserList_Find(string userName,bool tabMove)
    {
        // 서치는 유저 닉네임으로 할때만 null 초기화

        userFindList = null;

        if (!string.IsNullOrEmpty(userName) && !tabMove)
        {
            userFindList = null;
        }

        if (userFindList == null)
        {

            deleteChildView(viewList);
            deleteChildView(viewFindList);

            CompleteCallback completeCallback = new CompleteCallback();
            completeCallback.SetParseCallback(delegate(int returnCode, object obj)
            {

                LogManager.D("PopupFriendController, returnCode : " + returnCode);

                // The reply is turned into a List so that later request clicks can remove users
                // from it. Unlike the other replies, it binds without checking selectedTabIndex.
                IEnumerable<ParseUser> foundUsers = (IEnumerable<ParseUser>)obj;
                userFindList = ParseHelper.ConvertIEnumerableToList(foundUsers);

                SetDataBind(viewFindList, userFindList);
            });

            StartCoroutine(friendService.GetFriendUserList_Find_Can(userName, completeCallback));
        }
        else
        {
            SetDataBind(viewFindList, userFindList);
        }
    }

    private void GetFriendUserList_RequestToMe()
    {

        // Requests are refetched on every visit to the tab, and both views are emptied while the
        // reply is pending.
        userRequestToMeList = null;

        if (userRequestToMeList == null)
        {

            deleteChildView(viewList);
            deleteChildView(viewFindList);

            CompleteCallback completeCallback = new CompleteCallback();
            completeCallback.SetParseCallback(delegate(int returnCode, object obj)
            {

                LogManager.D("PopupFriendController, returnCode : " + returnCode);

                userRequestToMeList = (List<ParseUser>)obj;

                // A reply after another tab was chosen draws nothing into the shared view.
                if (selectedTabIndex == 2)
                    SetDataBind(viewList, userRequestToMeList);
            });

            StartCoroutine(friendService.GetRequestFriendUserList_ToMe(completeCallback));
        }
        else
        {
            SetDataBind(viewList, userRequestToMeList);
        }
    }


    /**
     * 친구가 요청한 프렌드 카운트를 설정합니다.
     * <p>
     * 초기 로딩은 LobbyScene에서 이루어짐.
     * 이 씬에서는 로컬에서 값을 변경합니다.
     * */
    private void SetNewMark(int newCount)
    {
        // Stored even when newMark is missing, so later decrements start from the right value.
        requestedNewCount = newCount;

        if (newMark == null)
        {
            return;
        }

        // Reads the "Info" and "+" children under newMark.
        Text txtCount = newMark.transform.FindChild("Info").GetComponent<Text>();
        Text txtPlus = newMark.transform.FindChild("+").GetComponent<Text>();

        if (txtCount != null)
        {
            // Example: 150 shows "99" with the "+" visible, reading "99+". 42 shows "42" with "+"
            // hidden. 0 or a negative count hides the whole mark.
            txtCount.text = newCount > 99 ? "99" : newCount.ToString();
        }

        if (txtPlus != null)
        {
            txtPlus.text = "+";
            txtPlus.gameObject.SetActive(newCount > 99);
        }
        
        newMark.SetActive(newCount > 0);
    }

    private void SetDataBind(GameObject listView, IEnumerable<ParseUser> list)
    {
        // On the requests tab, the size of the bound list becomes the request count. Example:
        // three pending requests set newMark to "3" and pass 3 to the count listeners, before any
        // rows are built.
        if (selectedTabIndex == 2)
        {
            int countOfRequest = ParseHelper.ConvertIEnumerableToList(list).Count;

            SetNewMark(countOfRequest);

            // 값 변경은 상위 컨트롤러에서 담당
            if (actionOnChangeUserFriendRequestCount != null)
            {
                actionOnChangeUserFriendRequestCount(countOfRequest);
            }
        }

        // Each rebind first destroys and unparents every existing row, so the view shows only the
        // rows built for the current list.
        deleteChildView(listView);


        RowFriendUserView rowUserInfo = null;
        GameObject rowFriendUser = null;
        foreach (var item in list)
        {

            // One row per user: a new RowFriendUserView object plus an instantiated prefab placed
            // under the list view.
            rowUserInfo = new RowFriendUserView();

            rowFriendUser = (GameObject)Instantiate(userPrefab);
            rowFriendUser.transform.SetParent(listView.transform);
            // SetParent keeps world scale by default, which changes localScale under a scaled
            // parent. Resetting it to 1 makes the row match the prefab's size inside the view.
            rowFriendUser.transform.localScale = new Vector3(1, 1, 1);
            rowFriendUser.SetActive(true);

            // The current tab index goes to the row along with the user and its GameObject.
            rowUserInfo.SetDataPrefab(item, rowFriendUser, selectedTabIndex);

            // The click handler checks selectedTabIndex at click time. On tab 0 it deletes, on 1
            // it sends a request, and on 2 it rejects or accepts.
            rowUserInfo.SetOnClickCallback(delegate(string btnType, ParseUser selectedUser)
            {

                // 삭제
                if (selectedTabIndex == 0)
                {
                    // Deletion needs confirmation; only the YES index starts the server call.
                    AlertUtils alert = AlertUtils.instance;


                    alert.SetOnClickCallback(AlertType.FriendDelete, Messages.MSG_DELETE, delegate(int index, object obj)
                    {

                        LogManager.D("AlertUtils callback index : " + index);

                        if (index == AlertUtils.YES)
                        {

                            // The row is dropped from the local list and listeners are notified as
                            // soon as the delete call returns OK. The list is not reloaded from the
                            // server.
                            CompleteCallback completeCallback = new CompleteCallback();
                            completeCallback.SetParseCallback(delegate(int returnCode, object obj2)
                            {

                                LogManager.D("DeleteFriend, returnCode : " + returnCode);
                                if (returnCode != CompleteCallback.OK)
                                    return;

                                deleteParseList(userFriendList, selectedUser);

                                SetDataBind(viewList, userFriendList);

                                if (actionOnChangeUserFriendList != null)
                                {
                                    actionOnChangeUserFriendList();
                                }
                            });

                            // Sends the delete request after the user confirms. The callback above
                            // edits the local list only when the call returns OK.
                            StartCoroutine(friendService.DeleteFriend(selectedUser, completeCallback));


                        }
                    });
                    alert.Show();

                }
                // 요청
                else if (selectedTabIndex == 1)
                {
                    // On OK, the user leaves the find results and those rows are rebuilt.
                    // Duplicate and ExceedFriend each show a one-button alert, and any other code
                    // does nothing.
                    CompleteCallback completeCallback = new CompleteCallback();
                    completeCallback.SetParseCallback(delegate(int returnCode, object obj)
                    {

                        LogManager.D("RequestFriend, returnCode : " + returnCode);
                        LogManager.D("RequestFriend, obj : " + (obj == null ? "null" : "ok"));

                        if (returnCode == CompleteCallback.OK)
                        {
                            deleteParseList(userFindList, selectedUser);

                            SetDataBind(viewFindList, userFindList);
 
                            if (obj != null)
                            {
                                // 요청 뤼틴 데이터를 성공적으로 반환
                                // slash friends request라면 new mark 숫자는 -1

                                requestedNewCount--;

                                SetNewMark(requestedNewCount);
                            }

                            
                        }                        
                        else if (returnCode == CompleteCallback.Duplicate)
                        {

                            AlertUtils alert = AlertUtils.instance;

                            alert.SetOnClickCallback(AlertType.Exit, Messages.MSG_ALREAY_REQUEST_FRIEND, delegate(int index, object obj2)
                            {
                                LogManager.D("AlertUtils callback index : " + index);

                            });
                            alert.SetButtonOnlyOne();
                            alert.Show();


                        }
                        else if (returnCode == CompleteCallback.ExceedFriend)
                        {
                            AlertUtils alert = AlertUtils.instance;

                            alert.SetOnClickCallback(AlertType.Exit, Messages.MSG_EXCEED_FRIEND_COUNT, delegate(int index, object obj2)
                            {
                                LogManager.D("AlertUtils callback index : " + index);

                            });
                            alert.SetButtonOnlyOne();
                            alert.Show();
                        }

                    });

                    StartCoroutine(friendService.RequestFriend(selectedUser, completeCallback));
                }
                // 요청받은 슬래시 친구 거절/수락
                else if (selectedTabIndex == 2)
                {
                    // btnType "02" rejects and "01" accepts; any other value does nothing.
                    switch (btnType)
                    {
                        // 거절
                        case "02":

                            CompleteCallback rejectCallback = new CompleteCallback();
                            rejectCallback.SetParseCallback(delegate(int returnCode, object obj)
                            {

                                LogManager.D("RejectFriend, returnCode : " + returnCode);
                                if (returnCode != CompleteCallback.OK)
                                    return;

                                // On OK the user leaves the request list. Rebinding then recounts
                                // requests for newMark and the count event.
                                deleteParseList(userRequestToMeList, selectedUser);

                                SetDataBind(viewList, userRequestToMeList);
                            });

                            StartCoroutine(friendService.RejectFriend(selectedUser, rejectCallback));

                            break;
                        // 수락
                        case "01":



                            CompleteCallback completeCallback = new CompleteCallback();
                            completeCallback.SetParseCallback(delegate(int returnCode, object obj)
                            {

                                LogManager.D("AcceptFriend, returnCode : " + returnCode);

                                if (returnCode == CompleteCallback.OK)
                                {

                                    // The Contains check keeps an accepted user from being added
                                    // to the friend list twice.
                                    if (!userFriendList.Contains(selectedUser))
                                    {
                                        userFriendList.Add(selectedUser);
                                    }

                                    deleteParseList(userRequestToMeList, selectedUser);

                                    // Rebinding the shorter request list updates newMark and
                                    // raises the count event through SetDataBind.
                                    SetDataBind(viewList, userRequestToMeList);
                                    CompleteCallback clearRequestCallback = new CompleteCallback();
                                    // The friend-list event fires in this callback whatever
                                    // returnCode the follow-up RejectFriend call on the accepted
                                    // user returns.
                                    clearRequestCallback.SetParseCallback(delegate(int returnCode3, object obj3)
                                    {
                                        LogManager.D("OnChangeUserFriendList : " + (actionOnChangeUserFriendList == null ? "null" : "ok"));
                                        if (actionOnChangeUserFriendList != null)
                                        {
                                            actionOnChangeUserFriendList();
                                        }

                                    });

                                    StartCoroutine(friendService.RejectFriend(selectedUser, clearRequestCallback));

                                }
                                else if (returnCode == CompleteCallback.ExceedFriend)
                                {
                                    // Accepting past the friend limit shows a one-button alert.
                                    // The user stays in the request list.
                                    AlertUtils alert = AlertUtils.instance;

                                    alert.SetOnClickCallback(AlertType.Exit, Messages.MSG_EXCEED_FRIEND_COUNT, delegate(int index, object obj2)
                                    {
                                        LogManager.D("AlertUtils callback index : " + index);

                                    });
                                    alert.SetButtonOnlyOne();
                                    alert.Show();
                                }

                            });

                            // Only an OK reply changes the lists. ExceedFriend shows an alert, and
                            // any other code leaves everything as it was.
                            StartCoroutine(friendService.AcceptFriend(selectedUser, completeCallback));

                            break;
                    }
                }
                
            });
        }
    }

    private void deleteChildView(GameObject listView)
    {
        // A missing view is skipped, which lets OnDisable and the loaders pass unassigned views.
        if (listView == null)
        {
            return;
        }
        // Destroy only takes effect at the end of the frame. DetachChildren unparents the rows
        // now, so the view is empty before new rows are added in the same frame.
        foreach (Transform row in listView.transform) Destroy(row.gameObject);
        listView.transform.DetachChildren();
    }
    /**
     * 목록에서 제거합니다.
     * */
    private void deleteParseList(List<ParseUser> list, ParseUser user)
    {
        // Removes the first matching entry, if any. A user who is not in the list leaves it
        // unchanged.
        if (list.Contains(user))
        {
            list.Remove(user);
        }

    }

    /**
    * 팝업 닫기 체크
    * */
    public bool CheckPopupClose()
    {

        // Returns true and hides the popup when this component's GameObject is active; otherwise
        // it returns false and changes nothing.
        bool isActive = false;

        if (gameObject.activeSelf)
        {

            isActive = true;
            // Hide also clears the lobby's black base when a lobby exists.
            Hide();
        }

        return isActive;
    }


}
