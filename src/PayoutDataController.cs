using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The controller for PayoutData's Rate
/// This Controller use the singleton pattern.
/// the id value is 'symbolID'.
/// </summary>
public class PayoutDataController : AbstractSlotDataController<PayoutDataController, int, PayoutModel>
{
    public override IEnumerator Initialize(int stageNumber)
    {
        yield return StartCoroutine(InitializeData(ReelStripService.instance.GetAllPayoutData(stageNumber)));
    }

    /// <summary>
    /// symbolID를 전달하여 매치카운트에 따른 코인값을 가져옵니다.
    /// </summary>
    /// <returns>payout coins</returns>
    public int GetPayoutCoins(int symbolID, int matchCount)
    {
        // Returns -1 for an unknown symbol. matchCount is 1-based, and it must be within
        // MatchPayouts or the index lookup throws.
        if (data.ContainsKey(symbolID))
        {
            PayoutModel model = data[symbolID];
            return model.MatchPayouts[matchCount - 1];
        }
        return -1;
    }



}
