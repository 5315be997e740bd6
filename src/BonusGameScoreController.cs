using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusGameScoreController : AbstractSlotDataController<BonusGameScoreController, int, List<BonusGameScoreModel>> 
{
	#region Init methods
	public override IEnumerator Initialize (int stageNumber)
	{
		yield return StartCoroutine(this.InitializeData (BonusGameService.instance.GetAllBonusGameScore(stageNumber)));
	}
	#endregion

	#region Methods

    public BonusGameScoreModel GetScoreByReelIndex(int reelIndex, EnumStripType stripType)
	{
		BonusGameScoreModel bonusGameScoreModel = null;
		if(this.data.ContainsKey(reelIndex))
		{
			var scoreData = this.data[reelIndex];
			List<BonusGameScoreModel> validData = new List<BonusGameScoreModel>();
            for(int i=0; i<scoreData.Count; i++)
            {
                if(StripTypeHelper.IsChanceStrip(stripType))
                {
                    if(scoreData[i].StripType == stripType)
                    {
                        validData.Add(scoreData[i]);
                    }
                }
                else
                {
                    if(scoreData[i].StripType == EnumStripType.NONE)
                    {
                        validData.Add(scoreData[i]);
                    }
                }
            }

            int random = RNGController.GetRandomRange(0, validData.Count - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM);
			bonusGameScoreModel = validData[random];
		}
		#if UNITY_EDITOR
	    else
	    {
            LogManager.E ("BonusGameScoreController not contains reel Index:" + reelIndex);
	    }
		#endif
		return bonusGameScoreModel;
	}

	public BonusGameScoreModel GetScoreBySelectedCount(int reelIndex, EnumStripType stripType, int selectedCount)
	{
		if(this.data.ContainsKey(reelIndex))
		{
			var scoreData = this.data[reelIndex];
			for(int i=0; i<scoreData.Count; i++)
			{
                if(StripTypeHelper.IsChanceStrip(stripType))
                {
                    if(scoreData[i].StripType == stripType && scoreData[i].SelectedCount == selectedCount)
                    {
                        return scoreData[i];
                    }
                }
                else
                {
                    if(scoreData[i].StripType == EnumStripType.NONE && scoreData[i].SelectedCount == selectedCount)
                    {
                        return scoreData[i];
                    }
                }
			}
		}
		#if UNITY_EDITOR
		else
		{
			LogManager.E ("BonusGameScoreController not contains reel Index:" + reelIndex);
		}
		#endif
		return null;
	}
    #endregion
}
