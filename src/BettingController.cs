using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// The bet of the stage, chosen in the bet popup: one toggle for each of the cached bet coins. A
/// bet above the player's level is locked.
/// </summary>
public class BettingController : MonoBehaviour
{
	public static event Action<int> OnChangeBettingCoins;

	public BetToggleView[] betToggleViews;

	private List<BetCoinsEntity> betCoinsEntityList;

	void OnEnable()
	{
		betCoinsEntityList = LocalDataService.GetInstance().GetBetCoinsEntityList();
		int level = UserController.instance.UserModel.level;

		for (int i = 0; i < betToggleViews.Length; i++)
		{
			BetToggleView betToggleView = betToggleViews[i];
			betToggleView.toggle.onValueChanged.RemoveAllListeners();
			betToggleView.gameObject.SetActive(i < betCoinsEntityList.Count);
			if (i < betCoinsEntityList.Count)
			{
				BetCoinsEntity betCoinsEntity = betCoinsEntityList[i];
				bool locked = betCoinsEntity.Level > level;
				betToggleView.Disable.SetActive(locked);
				betToggleView.txtLockLevel.text = locked ? "LV " + betCoinsEntity.Level : string.Empty;
				betToggleView.toggle.interactable = !locked;
				betToggleView.toggle.isOn = betCoinsEntity.Coins == ZFSingletonMonoBehaviour<SlotController>.instance.CurrentBetCoins;
				betToggleView.imgOn.gameObject.SetActive(betToggleView.toggle.isOn);
				betToggleView.toggle.onValueChanged.AddListener((isOn) => {
					if (isOn)
					{
						ChooseBet(betCoinsEntity);
					}
				});
			}
		}
	}

	/// <summary>
	/// The chosen bet becomes the player's bet, and the highest one the level allows keeps rising
	/// with the level.
	/// </summary>
	private void ChooseBet(BetCoinsEntity betCoinsEntity)
	{
		UserModel userModel = UserController.instance.UserModel;
		userModel.betCoins = betCoinsEntity.Coins;
		userModel.isMaxBet = betCoinsEntity.Coins == GetMaxBetCoins(userModel.level);
		if (OnChangeBettingCoins != null)
		{
			OnChangeBettingCoins(betCoinsEntity.Coins);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The highest of the cached bet coins that the level allows.
	/// </summary>
	public static int GetMaxBetCoins(int level)
	{
		int maxBetCoins = 0;
		foreach (BetCoinsEntity betCoinsEntity in LocalDataService.GetInstance().GetBetCoinsEntityList())
		{
			if (betCoinsEntity.Level <= level && betCoinsEntity.Coins > maxBetCoins)
			{
				maxBetCoins = betCoinsEntity.Coins;
			}
		}
		return maxBetCoins;
	}
}
