using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The controller to control the Boss Wild Rate<br/>
/// This Controller use the singleton pattern.<br/>
/// the id value is 'reel index'.
/// </summary>
public class BossWildRateController : AbstractSlotDataController<BossWildRateController, int, BossWildRateModel>
{
    public override IEnumerator Initialize(int stageNumber)
    {
        yield return StartCoroutine(InitializeData(ReelStripService.instance.GetAllBossWildRate(stageNumber)));
    }
    
    /// <summary>
    /// 해당 릴에 매치카운트에 따른 보스 와일드 롤링 값을 리턴
    /// </summary>
    public int GetBossWildRate(int reelIndex, int matchCount)
    {
        if (data != null && data.ContainsKey(reelIndex))
        {
            BossWildRateModel model = data[reelIndex];

            // matchCount is 1-based, so a count of 3 reads WildRates[2]. A count of 0, or one
            // beyond the table, returns 0.
            if (matchCount != 0 && model.WildRates.Count > matchCount - 1)
            {
                return model.WildRates[matchCount - 1];
            }
        }

        return 0;
    }

}
