using UnityEngine;

using System;

/// <summary>
/// The shop popup of the lobby and the stages.
/// </summary>
public class PopupShopController : MonoBehaviour, PopupOnOff
{
	public void Show(Action onClose)
	{
		// pending #8
	}

	public bool CheckPopupClose()
	{
		// pending #8
		return false;
	}
}
