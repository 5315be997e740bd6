using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The strip rates that the simulator runs with: the stage's rates, loaded on their own into the
/// rate views, where they can be edited before a run.
/// </summary>
public class SimulatorRateController : MonoBehaviour
{
	public static SimulatorRateController instance;

	private SimulatorRateView[] rateViews;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public IEnumerator Initialize()
	{
		Coroutine<Dictionary<EnumStripType, List<ReelStripRateModel>>> routine = this.SCoroutine<Dictionary<EnumStripType, List<ReelStripRateModel>>>(
			ReelStripService.instance.GetAllReelStripRate(StageSlotDataController.instance.stageNumber));
		yield return routine.coroutine;
		Dictionary<EnumStripType, List<ReelStripRateModel>> rates = routine.Value;

		rateViews = gameObject.GetComponentsInChildren<SimulatorRateView>();
		for (int i = 0; i < rateViews.Length; i++)
		{
			if (rates.ContainsKey(rateViews[i].enumStripType))
			{
				rateViews[i].SetRateModel(rates[rateViews[i].enumStripType][0]);
			}
		}
	}

	/// <summary>
	/// The rate of a strip type as its view holds it, starting from its basic rate as a new
	/// roulette does; null when no view shows the type.
	/// </summary>
	public ReelStripRateModel GetRateModel(EnumStripType stripType)
	{
		for (int i = 0; i < rateViews.Length; i++)
		{
			if (rateViews[i].enumStripType == stripType)
			{
				ReelStripRateModel model = rateViews[i].GetRateModel();
				model.TotalRate = model.BasicRate;
				return model;
			}
		}
		return null;
	}
}
