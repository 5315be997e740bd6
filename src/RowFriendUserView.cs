/*
 * Binds a Parse user's data into one row prefab of a friend list and forwards its button clicks.
 * SetDataPrefab with a user caches the prefab's child views, wires the buttons of the group picked
 * by selectedIndex, and then fills the texts and the character sprite; the one-argument overload
 * only swaps the gift history and rebinds. selectedIndex chooses which child of Btns is shown,
 * which buttons exist and some binding rules, so it must match the prefab's layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowFriendUserView
{

	/// <summary>
	/// btnType is "01" or "02" depending on which row button was pressed; obj is the row's user.
	/// </summary>
	public delegate void onClickCallback(string btnType,Parse.ParseUser obj);

	private onClickCallback _onClickCallback;
	private Parse.ParseUser userData;

	private GameObject userPrefab;
	private Image userCharactor;
	private Text userName;
	private Text userLevel;
	private Text userCoins;
	private GameObject btns;
	private Button btn01;
	private Button btn02;

	//프리팹 안에 스프라이트 시트에 대한 변경 진행
	private GameObject characterList;
	
	//그룹선물 보낸 시점에 대한 이력을 받자 로 진행 !
	private GameObject disableButton;
	private Text txtRemainMinute;
	
	private GiftSendHistoryEntity giftSendHistoryEntity;

	/// <summary>
	/// Index of the child under Btns to show; it also selects the button wiring for 0 to 4, and
	/// whether coins come from point (4) or pointBalance.
	/// </summary>
	private int selectedIndex;

	public void SetOnClickCallback(onClickCallback onCompleteCallback)
	{
		_onClickCallback = onCompleteCallback;
	}
	
	public void SetDataPrefab(Parse.ParseUser user, GameObject prefab, int selectedIndex)
	{
		this.SetDataPrefab (user, prefab, selectedIndex, null);
	}

	public void SetDataPrefab(Parse.ParseUser user, GameObject prefab, int selectedIndex, GiftSendHistoryEntity giftSendHistoryEntity)
	{
		this.userData = user;
		this.userPrefab = prefab;
		this.selectedIndex = selectedIndex;
		this.giftSendHistoryEntity = giftSendHistoryEntity;

		// Order matters: findView fills btns and the text fields that initAddListener and
		// SetDataBind read.
		findView();
		initAddListener();
		SetDataBind();
	}


	/// <summary>
	/// Refresh path that reuses the views and listeners from the earlier full call; only the gift
	/// history changes, which toggles the group 3 send button and timer.
	/// </summary>
	public void SetDataPrefab(GiftSendHistoryEntity giftSendHistoryEntity)
	{
		this.giftSendHistoryEntity = giftSendHistoryEntity;
		
		LogManager.D ("SetDataPrefab, giftSendHistoryEntity : " + (giftSendHistoryEntity == null ? "null" : giftSendHistoryEntity.ToString()));
		//리프레쉬 구조로 진행시켜보자 !
		SetDataBind();
	}

	
	private void findView()
	{
		if (userPrefab == null)
			return;
		
		var characterContainer = userPrefab.transform.FindChild("Character").gameObject;
		characterList = characterContainer.transform.FindChild("UserCharacter").gameObject;

		var userInfo = userPrefab.transform.FindChild("UserInfo").gameObject;
		btns = userPrefab.transform.FindChild("Btns").gameObject;
		
		if (userInfo == null)
		{
			LogManager.D("userInfo : " + ((userInfo == null) ? "null" : "ok"));
		}
		
		userName = userInfo.transform.FindChild("UserName").GetComponent<Text>();
		userLevel = userInfo.transform.FindChild("LVNum").GetComponent<Text>();
		userCoins = userInfo.transform.FindChild("Cash").GetComponent<Text>();
		
		//처음 버튼을 넣어 두자.
		btns.transform.GetChild(0).gameObject.SetActive(false);
		// Child 0 is hidden and then child selectedIndex is shown, so for index 0 the first group
		// ends up visible again.
		btns.transform.GetChild(selectedIndex).gameObject.SetActive(true);
	}
	
	private void initAddListener()
	{
		LogManager.D("initAddListener, selectedIndex : " + selectedIndex);
		
		if (selectedIndex == 0)
		{
			btn01 = btns.transform.GetChild(0).GetChild(1).GetComponent<Button>();
		}
		else if (selectedIndex == 1)
		{
			btn01 = btns.transform.GetChild(1).GetChild(1).GetComponent<Button>();
		}
		else if (selectedIndex == 2)
		{
			btn01 = btns.transform.GetChild(2).GetChild(1).GetComponent<Button>();
			btn02 = btns.transform.GetChild(2).GetChild(3).GetComponent<Button>();
		}
		else if (selectedIndex == 3)
		{
			LogManager.D ("childCount : " + btns.transform.GetChild(3).childCount.ToString() );
			btn01 = btns.transform.GetChild(3).GetChild(1).GetComponent<Button>();
			
			// In group 3, child 2 is the placeholder shown instead of btn01 when a gift history
			// exists, and its child 1 holds the remaining-time text.
			disableButton = btns.transform.GetChild(3).GetChild(2).gameObject;
			txtRemainMinute = btns.transform.GetChild(3).GetChild(2).GetChild(1).GetComponent<Text>();
		}
		else if (selectedIndex == 4)
		{
			btn01 = btns.transform.GetChild(4).GetChild(1).GetComponent<Button>();
		}
		
		if (btn01 != null)
		{
			btn01.onClick.AddListener (() => 
			                           { 
				LogManager.D("");
				
				if (_onClickCallback != null)
				{
					_onClickCallback("01",userData);
				}
			});
		}
		
		if (btn02 != null)
		{
			btn02.onClick.AddListener (() => 
			                           { 
				LogManager.D("");
				
				if (_onClickCallback != null)
				{
					_onClickCallback("02",userData);
				}
			});
		}
	}

	public void SetDataBind()
	{
		if (userName != null)
		{
			string user_name = userData.GetString("username", string.Empty);
			string user_nickName = userData.GetString("nickName", string.Empty);
			// Prefers nickName and falls back to username when nickName is empty or missing.
			userName.text =  !string.IsNullOrEmpty(user_nickName) == true ? user_nickName : user_name;
		}
		
		if (userLevel != null)
		{
			userLevel.text = userData.GetInteger("level").ToString();
		}
		
		if (userCoins != null)
		{
			if (selectedIndex != 4)
			{
				userCoins.text = userData.GetLong("pointBalance").ToString("N0");
			}
			else
			{
				userCoins.text = userData.GetLong("point").ToString("N0");
			}
		}
		

		if (selectedIndex == 0)
		{
			//현재 택스트 = 현재 이라면 버튼을 비활성 !
			int userTypeID = userData.GetInteger("userTypeID");
			
			if (userTypeID == 200)
			{
				btn01.interactable = false;
			}
		}
		
		if (selectedIndex == 3)
		{
			// With no gift history the send button is active; any history swaps it for the
			// disabled placeholder.
			if (giftSendHistoryEntity == null)
			{
				if (btn01 != null)
				{
					btn01.gameObject.SetActive(true);
				}
				
				if (disableButton != null)
				{
					disableButton.gameObject.SetActive(false);
				}
			}
			else
			{
				if (btn01 != null)
				{
					btn01.gameObject.SetActive(false);
				}
				
				if (disableButton != null)
				{
					disableButton.gameObject.SetActive(true);
				}
			}
			
			SetRemainTime();
		}


		int characterID = userData.GetInteger("characterID");

		// IDs are 1-based: characterID 3 shows child index 2, while an ID of 1 or less leaves the
		// prefab's current sprites untouched.
		if (characterList != null && characterID > 1)
		{
			//비활성화를 다 시킨다음 !
			for (int i = 0; i < characterList.transform.childCount; i++)
			{
				characterList.transform.GetChild(i).gameObject.SetActive(false);
			}
			//해당 스프라이트를 활성화 !
			characterList.transform.GetChild(characterID-1).gameObject.SetActive(true);
		}
	}

	public void SetRemainTime()
	{
		// Writes the remaining-time text only for group 3 rows that have a gift history.
		if (selectedIndex == 3 && txtRemainMinute != null && giftSendHistoryEntity != null)
		{
			txtRemainMinute.text = FormatUtils.StringRemainTime();
		}
	}
}
