using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The reel strips that the simulator runs with: the stage's strips, loaded on their own, so that
/// a run spins a saved copy of them in place of the stage's table.
/// </summary>
public class SimulatorReelStripsController : MonoBehaviour
{
	public static SimulatorReelStripsController instance;

	private Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>> reelStrips;
	private Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>> savedReelStrips;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public IEnumerator Initialize()
	{
		Coroutine<Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>>> routine = this.SCoroutine<Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>>>(
			ReelStripService.instance.GetAllReelStripData(StageSlotDataController.instance.stageNumber));
		yield return routine.coroutine;
		reelStrips = routine.Value;
		FinishSave();
	}

	/// <summary>
	/// The saved strips of one type by reel index; null when the stage has none of that type.
	/// </summary>
	public Dictionary<int, List<ReelStripDataModel>> GetReelStripData(EnumStripType stripType)
	{
		Dictionary<int, List<ReelStripDataModel>> reels;
		savedReelStrips.TryGetValue(stripType, out reels);
		return reels;
	}

	/// <summary>
	/// Saves a copy of every strip for the next run, so what a run writes into the strips it spins
	/// (the random-box symbol replaced) doesn't carry into the next.
	/// </summary>
	public void FinishSave()
	{
		savedReelStrips = new Dictionary<EnumStripType, Dictionary<int, List<ReelStripDataModel>>>();
		foreach (KeyValuePair<EnumStripType, Dictionary<int, List<ReelStripDataModel>>> strip in reelStrips)
		{
			Dictionary<int, List<ReelStripDataModel>> reels = new Dictionary<int, List<ReelStripDataModel>>();
			foreach (KeyValuePair<int, List<ReelStripDataModel>> reel in strip.Value)
			{
				reels.Add(reel.Key, reel.Value.ConvertAll(model => new ReelStripDataModel
				{
					StageNumber = model.StageNumber,
					StripType = model.StripType,
					ReelIndex = model.ReelIndex,
					StripIndex = model.StripIndex,
					Probability = model.Probability,
					ReelStrip = new List<int>(model.ReelStrip)
				}));
			}
			savedReelStrips.Add(strip.Key, reels);
		}
	}
}
