using UnityEngine;

using System.Collections;

using Parse;

/// <summary>
/// The friend list on the Parse backend: requests, answers, search and chances.
/// </summary>
public class FriendService : ZFSingletonMonoBehaviour<FriendService>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator GetFriendUserList(bool isShowProgress, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}

	public IEnumerator GetFriendUserList_Chance(bool isShowProgress, CompleteCallback callback)
	{
		// pending #8
		yield break;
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

	public IEnumerator InsertChance(ParseUser user, CompleteCallback callback)
	{
		// pending #8
		yield break;
	}
}
