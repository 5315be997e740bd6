using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Parse;

/// <summary>
/// The Parse user: registration, login and logout, and the user's own records. A user's name is
/// its sign-in id (the Facebook user id), which is also its password; each login records the
/// device it came from.
/// </summary>
public class UserService : ZFSingletonMonoBehaviour<UserService>
{
	private const string PROGRESS_NAME = "USER_SERVICE";

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public bool HasCurrentParseUser()
	{
		return ParseUser.CurrentUser != null;
	}

	public string GetUserID()
	{
		return ParseUser.CurrentUser.Username;
	}

	/// <summary>
	/// Yields the result code of the login, an int; a failed login throws its ParseException.
	/// </summary>
	public IEnumerator Login(string userID, bool debugMode)
	{
		LogManager.D("UserService, Login : " + userID + ", debugMode : " + debugMode);
		Task<ParseUser> t = ParseUser.LogInAsync(userID, userID);
		while (!t.IsCompleted)
		{
			yield return null;
		}
		ThrowIfFailed(t);

		yield return SaveDevice();

		// The user's free bonuses taken today, counted as at midnight, so the day's limit holds
		// across logins.
		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback((int returnCode, object count) => {
			if (returnCode == CompleteCallback.OK)
			{
				ParseUser.CurrentUser["countOfFreeBonus"] = count;
			}
		});
		yield return GetCountOfTodayBonus(false, BonusType.FreeBonus, callback);
		yield return CompleteCallback.OK;
	}

	/// <summary>
	/// Completes with OK and the new UserModel, with Duplicate when the id is already registered,
	/// and with FAILED otherwise.
	/// </summary>
	public IEnumerator RegistUser_Coroutine(string id, string nickName, string email, EnumUserType userType, CompleteCallback callback)
	{
		ParseUser user = new ParseUser();
		user.Username = id;
		user.Password = id;
		user["nickName"] = nickName == null ? string.Empty : nickName;
		user["Email"] = email == null ? string.Empty : email;
		user["userTypeID"] = (int)userType;
		user["userStatusTypeID"] = 1;
		user["pointBalance"] = 0L;
		user["level"] = 1;
		user["exp"] = 0L;
		user["betCoins"] = 0;
		user["characterID"] = 1;
		user["isSound"] = true;
		user["isNotify"] = true;
		user["isRegistBonus"] = false;
		user["deviceToken"] = DeviceUtils.GetDeviceToken();
		user["deviceType"] = DeviceUtils.CurrentDeviceType();
		user["appVersion"] = Application.version;
		user["language"] = DeviceUtils.GetSystemLanguage();

		Task t = user.SignUpAsync();
		while (!t.IsCompleted)
		{
			yield return null;
		}

		ParseException error = t.IsFaulted ? t.Exception.GetBaseException() as ParseException : null;
		if (error != null && error.Code == ParseException.ErrorCode.UsernameTaken)
		{
			callback.Complete(CompleteCallback.Duplicate, null);
		}
		else if (t.IsFaulted || t.IsCanceled)
		{
			LogManager.E("RegistUser, " + (t.Exception == null ? "canceled" : t.Exception.GetBaseException().Message));
			callback.Complete(CompleteCallback.FAILED, null);
		}
		else
		{
			yield return SaveDevice();
			// The new player owns its first character.
			yield return TakeNewCharacter((EnumCharacterType)1, new CompleteCallback { isShowProgress = false });
			callback.Complete(CompleteCallback.OK, new UserModel());
		}
	}

	public IEnumerator LogoutCoroutine(Action callback)
	{
		Task t = ParseUser.LogOutAsync();
		while (!t.IsCompleted)
		{
			yield return null;
		}
		UserController.instance.Logout();

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Completes with the UserDeviceModel of the user's latest login, or null when there is none.
	/// </summary>
	public IEnumerator GetLastestDeviceToken(bool isShowProgress, CompleteCallback callback)
	{
		Task<IEnumerable<UserDeviceModel>> t = new ParseQuery<UserDeviceModel>()
			.WhereEqualTo("potUser", ParseUser.CurrentUser)
			.OrderByDescending("createdAt").Limit(1).FindAsync();
		yield return callback.Wait(t, isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.FirstOrDefault());
		}
	}

	/// <summary>
	/// Completes with the number, a boxed int, of the user's bonuses of that type collected since
	/// midnight.
	/// </summary>
	public IEnumerator GetCountOfTodayBonus(bool isShowProgress, string bonusType, CompleteCallback callback)
	{
		Task<int> t = new ParseQuery<TimeBonusModel>()
			.WhereEqualTo("potUser", ParseUser.CurrentUser)
			.WhereEqualTo("bonusType", bonusType)
			.WhereGreaterThanOrEqualTo("registDT", DateTime.Today).CountAsync();
		yield return callback.Wait(t, isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result);
		}
	}

	/// <summary>
	/// Completes with the List&lt;UserCharacterModel&gt; of the characters the user owns.
	/// </summary>
	public IEnumerator GetCharacterList(CompleteCallback callback)
	{
		Task<IEnumerable<UserCharacterModel>> t = new ParseQuery<UserCharacterModel>()
			.WhereEqualTo("potUser", ParseUser.CurrentUser).FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.ToList());
		}
	}

	/// <summary>
	/// Gives the user the character and completes with its UserCharacterModel.
	/// </summary>
	public IEnumerator TakeNewCharacter(EnumCharacterType characterType, CompleteCallback callback)
	{
		UserCharacterModel model = new UserCharacterModel();
		model.potUser = ParseUser.CurrentUser;
		model.characterID = (int)characterType;
		Task t = model.SaveAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, model);
		}
	}

	/// <summary>
	/// Records the device of this login; the duplicate-login check compares the latest one with
	/// this device.
	/// </summary>
	private IEnumerator SaveDevice()
	{
		UserDeviceModel device = new UserDeviceModel();
		device.potUser = ParseUser.CurrentUser;
		device.deviceType = DeviceUtils.CurrentDeviceType();
		device.deviceToken = DeviceUtils.GetDeviceToken();
		Task t = device.SaveAsync();
		while (!t.IsCompleted)
		{
			yield return null;
		}
		ThrowIfFailed(t);
	}

	private void ThrowIfFailed(Task t)
	{
		if (t.IsFaulted || t.IsCanceled)
		{
			foreach (Exception error in t.Exception.InnerExceptions)
			{
				throw (ParseException)error;
			}
		}
	}
}
