/*
 * Each enable copies the user's stored settings into the toggles and then wires the controls. Each
 * toggle change writes UserModel and saves the user at once. OnDisable removes every listener, so
 * each showing has one listener per control.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options popup: the sound and notification settings that UserModel holds, saved with the
/// user when changed.
/// </summary>
public class PopupOptionController : MonoBehaviour, PopupOnOff
{
	public Toggle tgSound;
	public Toggle tgNotify;
	public Button btnClose;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void OnEnable()
	{
		UserModel userModel = UserController.instance.UserModel;
		// The toggles are set before the listeners are added, so loading the stored values
		// triggers no save.
		tgSound.isOn = userModel.isSound;
		tgNotify.isOn = userModel.isNotify;

		tgSound.onValueChanged.AddListener(delegate (bool isOn)
		{
			userModel.isSound = isOn;
			UserController.instance.SaveUserInfo();
		});
		tgNotify.onValueChanged.AddListener(delegate (bool isOn)
		{
			userModel.isNotify = isOn;
			UserController.instance.SaveUserInfo();
		});
		btnClose.onClick.AddListener(() => gameObject.SetActive(false));
	}

	public void OnDisable()
	{
		tgSound.onValueChanged.RemoveAllListeners();
		tgNotify.onValueChanged.RemoveAllListeners();
		btnClose.onClick.RemoveAllListeners();
	}

	/// <summary>
	/// This returns false when the popup is already hidden, so the back-key loop moves on to the
	/// next popup.
	/// </summary>
	public bool CheckPopupClose()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}
		gameObject.SetActive(false);
		return true;
	}
}
