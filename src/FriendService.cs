using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Parse;

/// <summary>
/// The friend list on the Parse backend: requests, answers, search and chances.
/// </summary>
public class FriendService : ZFSingletonMonoBehaviour<FriendService>
{
	private const string PROGRESS_NAME = "FRIEND_SERVICE";

	/// <summary>
	/// A friend list is read with one query, and Parse answers a query with at most 100 rows.
	/// </summary>
	private const int MAX_COUNT_OF_FRIEND = 100;

	public override IEnumerator Initialize()
	{
		yield break;
	}

	/// <summary>
	/// Completes with the List&lt;ParseUser&gt; of the user's friends.
	/// </summary>
	public IEnumerator GetFriendUserList(bool isShowProgress, CompleteCallback callback)
	{
		Task<IEnumerable<FriendModel>> t = FriendQuery(ParseUser.CurrentUser).FindAsync();
		yield return callback.Wait(t, isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.Select(friend => (ParseUser)friend.potFriendUser).ToList());
		}
	}

	/// <summary>
	/// Completes with the List&lt;ParseUser&gt; of the user's friends whose chance the user has not
	/// used since midnight.
	/// </summary>
	public IEnumerator GetFriendUserList_Chance(bool isShowProgress, CompleteCallback callback)
	{
		Task<IEnumerable<FriendModel>> friends = new ParseQuery<FriendModel>()
			.WhereEqualTo("potUser", ParseUser.CurrentUser).FindAsync();
		yield return callback.Wait(friends, isShowProgress, PROGRESS_NAME);
		if (friends.IsFaulted || friends.IsCanceled)
		{
			yield break;
		}

		Task<IEnumerable<ChanceModel>> chances = new ParseQuery<ChanceModel>()
			.WhereEqualTo("potUser", ParseUser.CurrentUser)
			.WhereGreaterThanOrEqualTo("registDT", DateTime.Today).FindAsync();
		yield return callback.Wait(chances, isShowProgress, PROGRESS_NAME);
		if (!chances.IsFaulted && !chances.IsCanceled)
		{
			List<string> used = chances.Result.Select(chance => ((ParseUser)chance.potFriendUser).ObjectId).ToList();
			callback.Complete(CompleteCallback.OK, friends.Result.Select(friend => (ParseUser)friend.potFriendUser)
				.Where(user => !used.Contains(user.ObjectId)).ToList());
		}
	}

	/// <summary>
	/// Completes with the users that the user can ask to be friends: every user whose username or
	/// nickName holds the name (any user for an empty name), but the user and the user's friends.
	/// </summary>
	public IEnumerator GetFriendUserList_Find_Can(string userName, CompleteCallback callback)
	{
		Task<IEnumerable<FriendModel>> friends = FriendQuery(ParseUser.CurrentUser).FindAsync();
		Task<IEnumerable<ParseUser>> users = ParseUser.Query.FindAsync();
		Task t = Task.WhenAll(friends, users);
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			List<string> excluded = friends.Result.Select(friend => ((ParseUser)friend.potFriendUser).ObjectId).ToList();
			excluded.Add(ParseUser.CurrentUser.ObjectId);
			callback.Complete(CompleteCallback.OK, users.Result.Where(user => !excluded.Contains(user.ObjectId)
				&& (user.GetString("username", string.Empty).Contains(userName) || user.GetString("nickName", string.Empty).Contains(userName))).ToList());
		}
	}

	/// <summary>
	/// Completes with the List&lt;ParseUser&gt; of the users whose friend request to the user waits
	/// for an answer.
	/// </summary>
	public IEnumerator GetRequestFriendUserList_ToMe(CompleteCallback callback)
	{
		Task<IEnumerable<FriendRequestModel>> t = new ParseQuery<FriendRequestModel>()
			.WhereEqualTo("potReceiveUser", ParseUser.CurrentUser).FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.Select(request => (ParseUser)request.potSendUser).ToList());
		}
	}

	/// <summary>
	/// Sends the user a friend request; completes with Duplicate when the request is already sent,
	/// and with ExceedFriend when the sender's friend list is full.
	/// </summary>
	public IEnumerator RequestFriend(ParseUser user, CompleteCallback callback)
	{
		Task<int> sent = new ParseQuery<FriendRequestModel>()
			.WhereEqualTo("potSendUser", ParseUser.CurrentUser).WhereEqualTo("potReceiveUser", user).CountAsync();
		Task<int> friends = FriendQuery(ParseUser.CurrentUser).CountAsync();
		Task counts = Task.WhenAll(sent, friends);
		yield return callback.Wait(counts, callback.isShowProgress, PROGRESS_NAME);
		if (counts.IsFaulted || counts.IsCanceled)
		{
			yield break;
		}
		if (sent.Result > 0)
		{
			callback.Complete(CompleteCallback.Duplicate);
			yield break;
		}
		if (friends.Result >= MAX_COUNT_OF_FRIEND)
		{
			callback.Complete(CompleteCallback.ExceedFriend);
			yield break;
		}

		FriendRequestModel model = new FriendRequestModel();
		model.potSendUser = ParseUser.CurrentUser;
		model.potReceiveUser = user;
		Task t = model.SaveAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK);
		}
	}

	/// <summary>
	/// Makes the user and the current user friends, with a TblFriend row each way; completes with
	/// ExceedFriend when either friend list is full. The request itself is cleared by RejectFriend.
	/// </summary>
	public IEnumerator AcceptFriend(ParseUser user, CompleteCallback callback)
	{
		Task<int[]> counts = Task.WhenAll(FriendQuery(ParseUser.CurrentUser).CountAsync(), FriendQuery(user).CountAsync());
		yield return callback.Wait(counts, callback.isShowProgress, PROGRESS_NAME);
		if (counts.IsFaulted || counts.IsCanceled)
		{
			yield break;
		}
		if (counts.Result.Max() >= MAX_COUNT_OF_FRIEND)
		{
			callback.Complete(CompleteCallback.ExceedFriend);
			yield break;
		}

		Task t = Task.WhenAll(new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = user }.SaveAsync(),
			new FriendModel { potUser = user, potFriendUser = ParseUser.CurrentUser }.SaveAsync());
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK);
		}
	}

	/// <summary>
	/// Deletes the user's friend request to the current user.
	/// </summary>
	public IEnumerator RejectFriend(ParseUser user, CompleteCallback callback)
	{
		return Delete(callback, new ParseQuery<FriendRequestModel>()
			.WhereEqualTo("potSendUser", user).WhereEqualTo("potReceiveUser", ParseUser.CurrentUser));
	}

	/// <summary>
	/// Ends the friendship both ways.
	/// </summary>
	public IEnumerator DeleteFriend(ParseUser user, CompleteCallback callback)
	{
		return Delete(callback, FriendQuery(ParseUser.CurrentUser).WhereEqualTo("potFriendUser", user),
			FriendQuery(user).WhereEqualTo("potFriendUser", ParseUser.CurrentUser));
	}

	/// <summary>
	/// Records that the user used the friend's chance now, and completes with the ChanceModel.
	/// </summary>
	public IEnumerator InsertChance(ParseUser user, CompleteCallback callback)
	{
		ChanceModel model = new ChanceModel();
		model.potUser = ParseUser.CurrentUser;
		model.potFriendUser = user;
		model.registDT = DateTime.Now;
		Task t = model.SaveAsync();
		yield return callback.Wait(t, false, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, model);
		}
	}

	/// <summary>
	/// Completes with the List&lt;GiftModel&gt; of the gifts sent to the user and not yet taken, the
	/// oldest first.
	/// </summary>
	public IEnumerator GetReceiveGiftList(CompleteCallback callback)
	{
		Task<IEnumerable<GiftModel>> t = new ParseQuery<GiftModel>()
			.WhereEqualTo("potReceiveUser", ParseUser.CurrentUser)
			.WhereEqualTo("isReceive", 0).OrderBy("sendDT").FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.ToList());
		}
	}

	/// <summary>
	/// The user takes the gift: its coins are credited, and the gift and the user are saved.
	/// </summary>
	public IEnumerator ReceiveGift(GiftModel gift, CompleteCallback callback)
	{
		gift.isReceive = 1;
		UserController.instance.IncrementCoins(gift.point);
		Task t = Task.WhenAll(gift.SaveAsync(), ParseUser.CurrentUser.SaveAsync());
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, gift);
		}
	}

	private ParseQuery<FriendModel> FriendQuery(ParseUser user)
	{
		return new ParseQuery<FriendModel>().WhereEqualTo("potUser", user);
	}

	/// <summary>
	/// Deletes the rows that the queries find, and completes with OK.
	/// </summary>
	private IEnumerator Delete<T>(CompleteCallback callback, params ParseQuery<T>[] queries) where T : ParseObject
	{
		Task<IEnumerable<T>[]> rows = Task.WhenAll(queries.Select(query => query.FindAsync()));
		yield return callback.Wait(rows, callback.isShowProgress, PROGRESS_NAME);
		if (rows.IsFaulted || rows.IsCanceled)
		{
			yield break;
		}

		Task t = Task.WhenAll(rows.Result.SelectMany(found => found).Select(row => row.DeleteAsync()));
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK);
		}
	}
}
