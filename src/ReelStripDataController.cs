using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The controller for ReelStripData
/// This Controller use the singleton pattern.
/// </summary>
public class ReelStripDataController : AbstractSlotDataController<ReelStripDataController, EnumStripType, Dictionary<int, List<ReelStripDataModel>>>
{
    public override IEnumerator Initialize(int stageNumber)
    {
        yield return StartCoroutine(InitializeData(ReelStripService.instance.GetAllReelStripData(stageNumber)));
    }

    /// <summary>
    /// reelStrip 모드타입에 따른 reelstrip 테이블값들을 가져옵니다.
    /// </summary>
    public ReelStripDataModel GetReelStrip(EnumStripType reelStripType, int reelIndex)
    {
        // data must already contain reelStripType, or the indexer throws.
        ReelStripDataModel reelStripModel = _GetData(data[reelStripType], reelIndex);

        // Android에서 활성화 여부 체크
        if (!BuildSettings.instance.EnableRandomBoxForAndroid)
        {
            if (reelStripModel != null)
            {
                for (int i = 0; i < reelStripModel.ReelStrip.Count; i++)
                {
                    // Writes symbol 4 into the cached model itself, so the replacement persists
                    // for later calls that return the same model.
                    if (SlotController.instance.symbolConfiguration.randomBoxSymbolsID == reelStripModel.ReelStrip[i])
                    {
                        // random box 심볼아이디를 4번 심볼로 치환하여 처리.
                        reelStripModel.ReelStrip[i] = 4;
                    }
                }
            }

        }

        return reelStripModel;
    }

    public List<ReelStripDataModel> GetAllReelStripData(EnumStripType reelStripType, int reelIndex)
    {
        if (data.Count > 0)
        {
            if (data.ContainsKey(reelStripType))
            {
                // The model list for that reel; returns null when no data is loaded or the type is
                // missing.
                return data[reelStripType][reelIndex];
            }
        }

        return null;
    }

    /// <summary>
    /// 사전에서 Reel Strip Model을 검색하여 리턴합니다.<br/>
    /// 해당 리턴값은 probability column값을 그대로 들고 있기 때문에, 이부분을 backend에 요유율값으로 변환.
    /// </summary>
    private ReelStripDataModel _GetData(Dictionary<int, List<ReelStripDataModel>> dic, int reelIndex)
    {

        if (dic.ContainsKey(reelIndex))
        {
            List<ReelStripDataModel> reelStripDataModels = dic[reelIndex];
            // Cumulative walk over Probability values. Example: probabilities of 30, 50 and 20
            // with a roll of 40 pick the second model (30 < 40, 80 >= 40). Returns null if the
            // running sum never reaches the roll.
            int ratePer = RNGController.GetRandomRange(1, 100, RNGController.RANDOM_TYPE.UNITY_RANDOM);
            int sumCountValue = 0;
            for (int i = 0; i < reelStripDataModels.Count; i++)
            {
                sumCountValue += reelStripDataModels[i].Probability;

                // sumCountValue는 빈도수를 계산하여 %값을 확률에 대한 값으로 변경
                // rate는 한 돌림에 대한 %
                if (sumCountValue >= ratePer)
                {
                    return reelStripDataModels[i];
                }
            }
        }
        return null;
    }


}
