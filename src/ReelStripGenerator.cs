using UnityEngine;

using System.Collections;

/// <summary>
/// Builds the reels of a spin from the stage's strip rates and strips.
/// </summary>
public class ReelStripGenerator : ZFSingletonMonoBehaviour<ReelStripGenerator>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public SlotSpinEntity GenerateSlotSpinEntity(SlotSpinGenerateConfiguration configuration = null)
	{
		// pending #6
		return null;
	}

	public ReelSpinEntity GenerateReelSpinEntity(int reelIndex, SlotCommonConfiguration commonConfiguration, EnumStripType stripType)
	{
		// pending #6
		return null;
	}
}
