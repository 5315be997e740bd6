using UnityEngine;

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

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public bool CheckUserLevelUp()
	{
		// pending #6
		return false;
	}

	public IEnumerator SetDataBinding_Character()
	{
		// pending #6
		yield break;
	}
}
