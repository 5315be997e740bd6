using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 슬롯을 돌릴때마다 계산되는 값은 Singleton으로 여러번 접근하기 귀찮다는 이유로 확인을 위한 용도로 extends해놓았습니다.
/// </summary>
public class BettingRateConditionController : AbstractSlotDataController<BettingRateConditionController, int, BettingRatesConditionModel>
{
    /// <summary>
    /// Level bounds used for the betting-rate query and for clamping lookups.
    /// </summary>
    private readonly int MIN_USER_LEVEL = 1;
    private readonly int MAX_USER_LEVEL = 200;

    public override IEnumerator Initialize(int stageNumber)
    {
        // Queries as level 1 when there is no user or no level entity yet.
        int queryUserLevel = MIN_USER_LEVEL;
        if (UserController.instance != null)
        {
            LevelEntity userLevelEntity = UserController.instance.CurrentLevelEntity;
            if (userLevelEntity != null)
            {
                queryUserLevel = userLevelEntity.ID;
            }
        }

        yield return StartCoroutine(InitializeData(ReelStripService.instance.GetBettingRates(stageNumber, queryUserLevel, MAX_USER_LEVEL)));
    }



    /// <summary>
    /// 사용자의 레벨에 설정한 레벨 조건이 담긴 컬럼값을 가져옵니다.  
    /// 처음에 한번 Initialized 됨으로 사용자가 레벨업하지 않는 이상 같은 값을 들고 있을 것입니다. 
    /// </summary>
    public BettingRatesConditionModel GetReelStripRateConditionModel(int level)
    {
        LogManager.D(this, "GetReelStripRateConditionModel's Level : " + level);
        // Levels above 200 are clamped; lower levels are passed through unchanged.
        if (level > MAX_USER_LEVEL)
        {
            level = MAX_USER_LEVEL;
        }

        if (data != null && data.ContainsKey(level))
        {
            return data[level];
        }
        else if (data != null)
        {
            // An unknown level falls back to the first entry in the dictionary's enumeration
            // order. An empty dictionary returns null.
            foreach (KeyValuePair<int, BettingRatesConditionModel> pair in data)
            {
                return pair.Value;
            }
        }
        return null;
    }
}
