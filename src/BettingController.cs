using UnityEngine;

using System;

/// <summary>
/// The bet of the stage.
/// </summary>
public class BettingController : MonoBehaviour
{
	// pending #6
	public static event Action<int> OnChangeBettingCoins;
}
