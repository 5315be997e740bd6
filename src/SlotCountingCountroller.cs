using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;

/// <summary>
/// Rolls numbers up or down on labels.
/// </summary>
public class SlotCountingCountroller : MonoBehaviour
{
	public static SlotCountingCountroller instance;

	public static event Action OnEndCounting;
	public static event Action<long> OnIngTextCounting;

	public float countingTime = 1f;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// The labels pass every frame's number from one value to the other over the counting time.
	/// </summary>
	public void SetNumberText(Text[] texts, long from, long to, bool flag)
	{
		StartCoroutine(Counting(texts, from, to));
	}

	/// <summary>
	/// Counts the value down to nothing, as it moves into the balance.
	/// </summary>
	public void SetNumberText_Reverse(Text[] texts, long value)
	{
		StartCoroutine(Counting(texts, value, 0));
	}

	private IEnumerator Counting(Text[] texts, long from, long to)
	{
		float time = 0f;
		long number = from;
		while (number != to)
		{
			time += Time.deltaTime;
			number = time >= countingTime ? to : from + (long)((to - from) * (time / countingTime));
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i].text = "$ " + FormatUtils.GetNumberMK(number);
			}
			if (OnIngTextCounting != null)
			{
				OnIngTextCounting(number);
			}
			yield return null;
		}

		if (OnEndCounting != null)
		{
			OnEndCounting();
		}
	}
}
