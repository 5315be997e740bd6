using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// Rolls numbers up or down on labels.
/// </summary>
public class SlotCountingCountroller : MonoBehaviour
{
	public static SlotCountingCountroller instance;

	public static event Action OnEndCounting;
	public static event Action<long> OnIngTextCounting;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void SetNumberText(Text[] texts, long from, long to, bool flag)
	{
		// pending #6
	}

	public void SetNumberText_Reverse(Text[] texts, long value)
	{
		// pending #6
	}
}
