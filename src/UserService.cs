using UnityEngine;

using System;
using System.Collections;

using Parse;

/// <summary>
/// The Parse user: registration, login and logout, and the user's own records.
/// </summary>
public class UserService : ZFSingletonMonoBehaviour<UserService>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public bool HasCurrentParseUser()
	{
		// pending #5
		return false;
	}

	public string GetUserID()
	{
		// pending #5
		return null;
	}

	/// <summary>
	/// Yields the result code of the login, an int.
	/// </summary>
	public IEnumerator Login(string userID, bool debugMode)
	{
		// pending #5
		yield break;
	}

	public IEnumerator RegistUser_Coroutine(string id, string nickName, string email, EnumUserType userType, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator LogoutCoroutine(Action callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetLastestDeviceToken(bool isShowProgress, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCountOfTodayBonus(bool isShowProgress, string bonusType, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCharacterList(CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator TakeNewCharacter(EnumCharacterType characterType, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}
}
