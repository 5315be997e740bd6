using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusGameRateController : AbstractSlotDataController<BonusGameRateController, int, List<BonusGameRateModel>> 
{
	public override IEnumerator Initialize (int stageNumber)
	{
		yield return StartCoroutine(this.InitializeData(BonusGameService.instance.GetAllBonusGameRate(stageNumber)));
	}

	#region Methods

    /// <summary>
    /// Weighted pick: draws 1 to 100 and adds up SelectRate in list order. With rates 50 and 50, a
    /// draw of 30 picks the first entry. If the reel is unknown or the rates never reach the draw,
    /// 0 is returned.
    /// </summary>
    public int GetSelectCount(int reelIndex)
	{
		int selectCount = 0;
		int randomNumber = RNGController.GetRandomRange (1, 100, RNGController.RANDOM_TYPE.UNITY_RANDOM);
		if(this.data.ContainsKey(reelIndex))
		{
			var dataList = this.data[reelIndex];
			int total = 0;
			for(int i =0; i < dataList.Count; i++)
			{
				total += dataList[i].SelectRate;

				if(randomNumber <= total)
				{
					selectCount = dataList[i].SelectCount;
					break;
				}
			}
		}

		return selectCount;
	}
    #endregion
}
