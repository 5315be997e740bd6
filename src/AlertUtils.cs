using UnityEngine;

/// <summary>
/// The alert popup. A caller sets the message and the callback, then shows it; the callback gets
/// the index of the button the player pressed, YES or CANCEL.
/// </summary>
public class AlertUtils : MonoBehaviour
{
	public const int YES = 0;
	public const int CANCEL = 1;

	public delegate void onClickCallback(int index, object obj);

	public static AlertUtils instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void SetOnClickCallback(AlertType alertType, string message, onClickCallback callback)
	{
		// pending #5
	}

	public void SetAlertOnClickCallback(string message, onClickCallback callback)
	{
		// pending #5
	}

	public void SetButtonOnlyOne()
	{
		// pending #5
	}

	public void Show()
	{
		// pending #5
	}
}
