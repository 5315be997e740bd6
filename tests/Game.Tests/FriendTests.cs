/*
 * Drives the friend popup through Play's console as signed-in Facebook players, then checks the
 * Parse rows it leaves. As sets the static Facebook player before each start. The class saves that
 * player's id and name when constructed and restores them in Dispose, since xUnit builds a new
 * instance for each test. User and direct model saves seed other users, friendships and requests.
 * Rows counts a whole table. Passing one dataDir lets a later As start the game again as another
 * player in the same folder.
 */
using System;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// Friends: the friend popup's list, search and requests, and the rules of the friend service.
public class FriendTests : IDisposable
{
	/// <summary>
	/// Captured before any As call, so Dispose can undo the static changes a test makes.
	/// </summary>
	readonly string facebookId = Facebook.FacebookPlayer.id, facebookName = Facebook.FacebookPlayer.name;

	public void Dispose()
	{
		Facebook.FacebookPlayer.id = facebookId;
		Facebook.FacebookPlayer.name = facebookName;
	}

	/// <summary>The named player in the lobby of a Facebook build, registered on the first start.</summary>
	static Play As(string name, string dataDir = null)
	{
		// The id comes from the name, for example "fb-Mina", so the same name always gives the
		// same id.
		Facebook.FacebookPlayer.id = "fb-" + name;
		Facebook.FacebookPlayer.name = name;
		return new Play(EnumPlatformType.Facebook, dataDir);
	}

	static ParseUser User(string username, string nickName)
	{
		var user = new ParseUser { Username = username };
		user["nickName"] = nickName;
		// Blocking on the save means the next query in the test already sees the row.
		user.SaveAsync().Wait();
		return user;
	}

	static int Rows<T>() where T : ParseObject, new()
	{
		// Counts every row of the model's table with no filter.
		return new ParseQuery<T>().CountAsync().Result;
	}

	[Fact]
	public void APlayerAsksAFoundPlayerWhoAcceptsRejectsAnotherAndDeletesTheFriend()
	{
		string dir = As("Mina").dataDir;
		ParseUser mina = ParseUser.CurrentUser;
		ParseUser jun = User("jun", "Jun");
		// Lee starts in Mina's folder, so the store Lee searches holds the user made by Mina's
		// start.
		Play lee = As("Lee", dir);

		lee.Do("click FriendButton", "toggle FriendFindTab", "type FriendSearchField Mi", "click FriendSearchButton");
		string found = lee.Do("show");
		Assert.Contains("text UserName: Mina", found);
		Assert.DoesNotContain("UserName: Jun", found);
		lee.Do("click RequestFriendButton");
		Assert.Equal(1, Rows<FriendRequestModel>());
		// A second request to the same player raises the already-requested alert and adds no row.
		Assert.Contains("AlertMessage: " + Messages.MSG_ALREAY_REQUEST_FRIEND, lee.Do("click FriendSearchButton", "click RequestFriendButton"));
		Assert.Equal(1, Rows<FriendRequestModel>());

		// Saved directly, this gives Mina two incoming requests, Lee's and Jun's, which is why
		// Info reads 2.
		new FriendRequestModel { potSendUser = jun, potReceiveUser = mina }.SaveAsync().Wait();
		Play play = As("Mina", dir);
		Assert.Contains("[text] Info: 2", play.Do("click FriendButton", "toggle FriendRequestTab"));
		play.Do("click AcceptFriendButton", "click RejectFriendButton");
		Assert.Equal(0, Rows<FriendRequestModel>());
		Assert.Equal(2, Rows<FriendModel>());
		Assert.Contains("[text] UserName: Lee", play.Do("toggle FriendListTab"));
		// Kept before the delete so the end can check the row object was destroyed; Unity's ==
		// null is true for destroyed objects.
		GameObject row = PopupFriendController.instance.viewList.transform.GetChild(0).gameObject;

		Assert.Contains("AlertMessage: " + Messages.MSG_DELETE, play.Do("click DeleteFriendButton"));
		play.Do("click AlertYes");
		Assert.Equal(0, Rows<FriendModel>());
		Assert.DoesNotContain("UserName", play.Do("show"));
		Assert.True(row == null);
	}

	[Fact]
	public void TheSearchOffersOtherUsersByEitherNameButNeitherThePlayerNorTheFriends()
	{
		Play play = As("Lee");
		User("mina", "Mina");
		// An empty nickname, so the search must list this user by username.
		User("jun7", "");
		// Pal is already Lee's friend, so the search must leave Pal out.
		new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = User("pal", "Pal") }.SaveAsync().Wait();

		play.Do("click FriendButton", "toggle FriendFindTab");
		string all = play.Do("show");
		Assert.Contains("text UserName: Mina", all);
		Assert.Contains("text UserName: jun7", all);
		Assert.DoesNotContain("UserName: Pal", all);
		Assert.DoesNotContain("UserName: Lee", all);

		play.Do("type FriendSearchField jun", "click FriendSearchButton");
		string jun = play.Do("show");
		Assert.DoesNotContain("text UserName: Mina", jun);
		Assert.Contains("text UserName: jun7", jun);
		play.Do("type FriendSearchField Min", "click FriendSearchButton");
		Assert.Contains("text UserName: Mina", play.Do("show"));
	}

	[Fact]
	public void AFullFriendListRefusesARequestAndAnAccept()
	{
		Play play = As("Lee");
		User("mina", "Mina");
		ParseUser pal = User("pal", "Pal");
		// One hundred friend rows make the list full, whatever user they point at.
		for (int i = 0; i < 100; i++)
			new FriendModel { potUser = ParseUser.CurrentUser, potFriendUser = pal }.SaveAsync().Wait();
		new FriendRequestModel { potSendUser = User("jun", "Jun"), potReceiveUser = ParseUser.CurrentUser }.SaveAsync().Wait();

		string request = play.Do("click FriendButton", "toggle FriendFindTab", "type FriendSearchField Mina", "click FriendSearchButton", "click RequestFriendButton");
		Assert.Contains("AlertMessage: " + Messages.MSG_EXCEED_FRIEND_COUNT, request);
		// Accepting also only raises an alert: both counts below stay unchanged.
		Assert.Contains("[shown] AlertPopup", play.Do("click AlertYes", "toggle FriendRequestTab", "click AcceptFriendButton"));

		Assert.Equal(100, Rows<FriendModel>());
		Assert.Equal(1, Rows<FriendRequestModel>());
	}
}
