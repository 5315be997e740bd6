using UnityEngine;

using System;

/// <summary>
/// The popup of a gift that a push brought.
/// </summary>
public class PopupPushGiftController : MonoBehaviour
{
	public void ShowDataBinding(LobbyNewMarkBean bean, Action onClose)
	{
		// pending #8
	}
}
