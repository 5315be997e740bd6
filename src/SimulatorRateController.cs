using UnityEngine;

using System.Collections;

/// <summary>
/// The strip rates that the simulator runs with.
/// </summary>
public class SimulatorRateController : MonoBehaviour
{
	public static SimulatorRateController instance;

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

	public ReelStripRateModel GetRateModel(EnumStripType stripType)
	{
		// pending #10
		return null;
	}
}
