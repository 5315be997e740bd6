using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// The title and the panels of the free spin mode.
/// </summary>
public class FreeSpinSystemView : MonoBehaviour
{
	public static FreeSpinSystemView instance;

	public static event Action OnShowFreeSpinTitle;

	public GameObject freeSpinTitleGameObject;

	public float freeSpinTitlePlayTime = 2f;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// Shows the title for its play time before the first free spin.
	/// </summary>
	public IEnumerator ShowFreeSpinTitle()
	{
		if (freeSpinTitleGameObject != null)
		{
			freeSpinTitleGameObject.SetActive(true);
		}

		if (OnShowFreeSpinTitle != null)
		{
			OnShowFreeSpinTitle();
		}

		yield return new WaitForSeconds(freeSpinTitlePlayTime);

		if (freeSpinTitleGameObject != null)
		{
			freeSpinTitleGameObject.SetActive(false);
		}
	}
}
