/// <summary>
/// The texts of the alerts.
/// </summary>
public static class Messages
{
	/// <summary>
	/// Each text is static and not readonly, so any code can replace it at run time, and later
	/// reads get the new value.
	/// </summary>
	public static string MSG_UNAVAILBLE_NETWORK = "The network is not available. Check the connection and try again.";
	/// <summary>
	/// This text is a yes-or-no question, unlike MSG_UPDATE_REQUIRE, which states that the current
	/// version can no longer be used.
	/// </summary>
	public static string MSG_UPDATE = "A new version is available. Update now?";
	public static string MSG_UPDATE_REQUIRE = "This version is no longer supported. Please update to continue.";
	public static string MSG_LOGIN_FAILED = "Login failed. Try again?";
	public static string MSG_LOGIN_DUPLICATE = "This account has logged in on another device.";
	public static string MSG_BALANCE_LOW = "You do not have enough coins.";
	public static string MSG_OUT_STAGE = "Leave this stage and go back to the lobby?";
	public static string MSG_PAYMENT_RETRY = "The purchase was not completed. Please try again.";
	public static string MSG_DELETE = "Delete this friend?";
	/// <summary>
	/// This text and MSG_EXCEED_FRIEND_COUNT give the two reasons the texts show for refusing a
	/// friend request.
	/// </summary>
	public static string MSG_ALREAY_REQUEST_FRIEND = "You have already sent a friend request to this user.";
	public static string MSG_EXCEED_FRIEND_COUNT = "The friend list is full.";
}
