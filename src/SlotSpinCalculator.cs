using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// Works out the result of a spin: the matched lines, the bonus match and the coins won.
/// </summary>
public class SlotSpinCalculator : ZFSingletonMonoBehaviour<SlotSpinCalculator>
{
	public static event Action<SlotSpinResultEntity> CompletedCalculate;

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator CoroutineCalculate(SlotSpinEntity slotSpinEntity)
	{
		// pending #6
		yield break;
	}

	public SlotSpinResultEntity Calculate(SlotSpinEntity slotSpinEntity)
	{
		// pending #6
		return null;
	}
}
