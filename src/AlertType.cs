/// <summary>
/// Kinds of alert passed back to callbacks; NetworkError alone closes on the back key.
/// </summary>
public enum AlertType
{
	Exit,
	NetworkError,
	FriendDelete
}
