using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;

/// <summary>
/// The level-up popup and what a new level gives.
/// </summary>
public class LevelUpController : MonoBehaviour
{
	public static LevelUpController instance;

	public static event Action<long, long> OnIncrementBetCoins;

	public GameObject objLevelUpLayer;
	public Text txtLevel;
	public Image imgExpGauge;
	public float levelUpLayerPlayTime = 3f;

	private int level;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	IEnumerator Start()
	{
		while (UserController.instance == null || UserController.instance.UserModel == null)
		{
			yield return null;
		}
		level = UserController.instance.UserModel.level;
		yield return StartCoroutine(SetDataBinding_Character());
	}

	/// <summary>
	/// After a spin that raised the level: the level-up layer shows for its play time, the balance
	/// rolls up to the level bonus, and a level that allows a higher bet raises it for a player on
	/// the highest bet.
	/// </summary>
	public bool CheckUserLevelUp()
	{
		UserModel userModel = UserController.instance.UserModel;
		if (userModel.level <= level)
		{
			return false;
		}

		int beforeMaxBetCoins = BettingController.GetMaxBetCoins(level);
		int maxBetCoins = BettingController.GetMaxBetCoins(userModel.level);
		level = userModel.level;
		StartCoroutine(SetDataBinding_Character());
		StartCoroutine(ShowLevelUpLayer());
		BalanceController.instance.SetBindingPointBalance();

		if (maxBetCoins > beforeMaxBetCoins)
		{
			if (OnIncrementBetCoins != null)
			{
				OnIncrementBetCoins(beforeMaxBetCoins, maxBetCoins);
			}

			if (userModel.isMaxBet)
			{
				int betCoins = ZFSingletonMonoBehaviour<SlotController>.instance.CurrentBetCoins;
				userModel.betCoins = maxBetCoins;
				ZFSingletonMonoBehaviour<SlotController>.instance.ChangeBettingCoinsAutoMaxBet(maxBetCoins);
				BalanceController.instance.ShowEffectLevelUp();
				StartCoroutine(BalanceController.instance.StartCountingBetCoins(betCoins, maxBetCoins));
			}
		}
		return true;
	}

	private IEnumerator ShowLevelUpLayer()
	{
		objLevelUpLayer.SetActive(true);
		yield return new WaitForSeconds(levelUpLayerPlayTime);
		objLevelUpLayer.SetActive(false);
	}

	/// <summary>
	/// The player's level, and the gauge of the experience gained toward the next one.
	/// </summary>
	public IEnumerator SetDataBinding_Character()
	{
		yield return null;
		LevelEntity levelEntity = UserController.instance.CurrentLevelEntity;
		txtLevel.text = "LV " + UserController.instance.UserModel.level;
		if (levelEntity != null && levelEntity.EXP_Interval > 0)
		{
			imgExpGauge.fillAmount = (float)(UserController.instance.UserModel.exp - levelEntity.EXP) / levelEntity.EXP_Interval;
		}
	}
}
