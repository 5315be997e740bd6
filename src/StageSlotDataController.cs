using UnityEngine;

using System.Collections;

/// <summary>
/// The stage whose data the AbstractSlotDataController components load. SlotController adds it to
/// its own object, and the stage is the one of SlotController's common configuration.
/// </summary>
public class StageSlotDataController : ZFSingletonMonoBehaviour<StageSlotDataController>
{
	public int stageNumber;

	public override void Awake()
	{
		stageNumber = GetComponent<SlotController>().commonConfiguration.stageNumber;

		base.Awake();
	}

	public override IEnumerator Initialize()
	{
		yield break;
	}
}
