using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The reel strips that the simulator runs with.
/// </summary>
public class SimulatorReelStripsController : MonoBehaviour
{
	public static SimulatorReelStripsController instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public IEnumerator Initialize()
	{
		// pending #10
		yield break;
	}

	public Dictionary<int, List<ReelStripDataModel>> GetReelStripData(EnumStripType stripType)
	{
		// pending #10
		return null;
	}

	public void FinishSave()
	{
		// pending #10
	}
}
