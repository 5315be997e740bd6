using UnityEngine;

using System;

/// <summary>
/// The title and the panels of the free spin mode.
/// </summary>
public class FreeSpinSystemView : MonoBehaviour
{
	public static FreeSpinSystemView instance;

	// pending #7
	public static event Action OnShowFreeSpinTitle;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
}
