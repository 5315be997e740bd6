using UnityEngine;

/// <summary>
/// The totals of a simulation, by strip type.
/// </summary>
public class SimulatorReelStripResultController : MonoBehaviour
{
	public static SimulatorReelStripResultController instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		// pending #10
	}

	public void SetResult(EnumStripType stripType, long totalWinCoins)
	{
		// pending #10
	}
}
