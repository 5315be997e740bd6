using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

/// <summary>
/// The roulette of the daily bonus: the days of the streak already taken and today's; the spin draws today's
/// multiplier and collects today's coins times it.
/// </summary>
public class PopupRouletteController : MonoBehaviour
{
	/// <summary>
	/// One text a day of the streak, day 1 first; the days after today stay hidden.
	/// </summary>
	public Text[] txtDayCoinsArr;
	public Text txtMultiBonus;
	public Button btnSpin;
	public Button btnClose;

	CodeDailyBonusModel dailyBonus;
	Action onClose;

	public void ShowDataBinding(List<TimeBonusModel> localTimeBonusList, List<CodeDailyBonusModel> dailyBonusList, Action onClose)
	{
		this.onClose = onClose;
		dailyBonus = dailyBonusList[0];
		LogManager.D("PopupRouletteController, ShowDataBinding : " + dailyBonus);

		for (int i = 0; i < txtDayCoinsArr.Length; i++)
		{
			txtDayCoinsArr[i].gameObject.SetActive(i <= localTimeBonusList.Count);
			if (i < localTimeBonusList.Count)
			{
				txtDayCoinsArr[i].text = localTimeBonusList[i].point.ToString("N0");
			}
		}
		txtDayCoinsArr[localTimeBonusList.Count].text = dailyBonus.bonusCoins.ToString("N0");

		btnSpin.interactable = true;
		btnSpin.onClick.RemoveAllListeners();
		btnSpin.onClick.AddListener(OnClickSpin);
		// The ok button comes once today's bonus is collected.
		btnClose.gameObject.SetActive(false);
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(() => {
			gameObject.SetActive(false);
			this.onClose();
		});

		ProgressUtils.instance.Hide(EnumSystemPopupType.CHECK_DAILY_BONUS.ToString());
		gameObject.SetActive(true);
	}

	void OnClickSpin()
	{
		btnSpin.interactable = false;
		int dayIndex = (int)dailyBonus.dayIndex;

		CompleteCallback callback = new CompleteCallback();
		callback.SetParseCallback(delegate (int returnCode, object obj)
		{
			LogManager.D("TimeBonusService.GetDailyBonusMulti, returnCode : " + returnCode);
			if (returnCode != CompleteCallback.OK)
			{
				btnSpin.interactable = true;
				return;
			}

			CodeDailyMultiModel multi = (CodeDailyMultiModel)obj;
			long coins = dailyBonus.bonusCoins * multi.multiBonus;
			txtMultiBonus.text = "x" + multi.multiBonus;
			txtDayCoinsArr[dayIndex - 1].text = coins.ToString("N0");

			// Not an ad: the row's point is the coins already multiplied, and its step is the day.
			CompleteCallback collectCallback = new CompleteCallback();
			collectCallback.SetParseCallback(delegate (int collectCode, object collectObj)
			{
				LogManager.D("TimeBonusService.CollectBonus_Type, returnCode : " + collectCode);
				if (collectCode == CompleteCallback.OK)
				{
					BalanceController.instance.SetBindingPointBalance();
					btnClose.gameObject.SetActive(true);
				}
			});
			StartCoroutine(TimeBonusService.instance.CollectBonus_Type(true, BonusType.DailyBonus, coins, (int)multi.multiBonus, false, string.Empty, dayIndex, collectCallback));
		});
		StartCoroutine(TimeBonusService.instance.GetDailyBonusMulti(dayIndex, callback));
	}
}
