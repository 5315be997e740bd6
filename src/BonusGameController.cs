using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the bonus game that a bonus match starts.
/// </summary>
public class BonusGameController : ZFSingletonMonoBehaviour<BonusGameController>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator StartBonusGame(SlotSpinResultEntity slotSpinResult, Dictionary<int, List<GameObject>> dictActiveSymbols)
	{
		// pending #7
		yield break;
	}
}
