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

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator GetFriendUserList(bool isShowProgress, CompleteCallback callback)
	{
		// pending #8
		yield break;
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

	public IEnumerator GetFriendUserList_Find_Can(string userName, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator GetRequestFriendUserList_ToMe(CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator RequestFriend(ParseUser user, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator AcceptFriend(ParseUser user, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator RejectFriend(ParseUser user, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator DeleteFriend(ParseUser user, CompleteCallback callback)
	{
		// pending #8
		yield break;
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
		yield return callback.Wait(t, false, PROGRESS_NAME);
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
		yield return callback.Wait(t, true, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, gift);
		}
	}
}
