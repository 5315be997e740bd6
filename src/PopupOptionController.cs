using UnityEngine;

/// <summary>
/// The options popup.
/// </summary>
public class PopupOptionController : MonoBehaviour, PopupOnOff
{
	public void Show()
	{
		// pending #8
	}

	public bool CheckPopupClose()
	{
		// pending #8
		return false;
	}
}
