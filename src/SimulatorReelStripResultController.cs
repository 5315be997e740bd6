using UnityEngine;

/// <summary>
/// The totals of a simulation, by strip type: each type's result view counts its spins and wins.
/// </summary>
public class SimulatorReelStripResultController : MonoBehaviour
{
	public static SimulatorReelStripResultController instance;

	private SimulatorStripResultView[] resultViews;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		resultViews = gameObject.GetComponentsInChildren<SimulatorStripResultView>();
		for (int i = 0; i < resultViews.Length; i++)
		{
			resultViews[i].Initialize();
		}
	}

	public void SetResult(EnumStripType stripType, long totalWinCoins)
	{
		for (int i = 0; i < resultViews.Length; i++)
		{
			if (resultViews[i].enumStripType == stripType)
			{
				resultViews[i].SetResult(totalWinCoins);
			}
		}
	}
}
