/// <summary>
/// A popup that the back key can close.
/// </summary>
public interface PopupOnOff
{
	/// <summary>
	/// Closes the popup if it is open, and reports whether it was.
	/// </summary>
	bool CheckPopupClose();
}
