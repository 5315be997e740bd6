using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert popup. A caller sets the message and the callback, then shows it; the callback gets
/// the index of the button the player pressed, YES or CANCEL, and the alert's type.
/// </summary>
public class AlertUtils : MonoBehaviour
{
	public const int YES = 0;
	public const int CANCEL = 1;

	public delegate void onClickCallback(int index, object obj);

	public static AlertUtils instance;

	public GameObject popup;
	public Text txtMessage;
	public GameObject btnYes;
	public GameObject btnCancel;

	private AlertType alertType;
	private string message;
	private onClickCallback callback;
	private bool buttonOnlyOne;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// The device's back key closes a network alert with CANCEL: the player goes on without the
	/// network. Other alerts wait for their buttons.
	/// </summary>
	void Update()
	{
		if (popup.activeSelf && alertType == AlertType.NetworkError && Input.GetKeyDown(KeyCode.Escape))
		{
			Answer(CANCEL);
		}
	}

	/// <summary>
	/// Each new alert starts with both buttons; SetButtonOnlyOne leaves only YES.
	/// </summary>
	public void SetOnClickCallback(AlertType alertType, string message, onClickCallback callback)
	{
		this.alertType = alertType;
		this.message = message;
		this.callback = callback;
		buttonOnlyOne = false;
	}

	public void SetAlertOnClickCallback(string message, onClickCallback callback)
	{
		SetOnClickCallback(AlertType.Exit, message, callback);
	}

	public void SetButtonOnlyOne()
	{
		buttonOnlyOne = true;
	}

	public void Show()
	{
		txtMessage.text = message;
		btnYes.SetActive(true);
		btnCancel.SetActive(!buttonOnlyOne);
		popup.SetActive(true);
	}

	public void OnClickYes()
	{
		Answer(YES);
	}

	public void OnClickCancel()
	{
		Answer(CANCEL);
	}

	private void Answer(int index)
	{
		popup.SetActive(false);
		onClickCallback answered = callback;
		callback = null;
		if (answered != null)
		{
			answered(index, alertType);
		}
	}
}
