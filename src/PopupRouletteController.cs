using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// The roulette of the daily bonus.
/// </summary>
public class PopupRouletteController : MonoBehaviour
{
	public void ShowDataBinding(List<TimeBonusModel> localTimeBonusList, List<CodeDailyBonusModel> dailyBonusList, Action onClose)
	{
		// pending #8
	}
}
