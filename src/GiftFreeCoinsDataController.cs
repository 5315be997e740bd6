/*
 * Loads the free-coin random-game entries from CommonService, keyed by game type. It draws one
 * type by weighted roll and reports the coin multiplier of the COINS entry. Both lookups read the
 * data that Initialize loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TypeDefine;

public class GiftFreeCoinsDataController : AbstractSlotDataController<GiftFreeCoinsDataController, EnumRandomGameType, GiftFreeCoinsModel> 
{    
	public override IEnumerator Initialize(int stageNumber)
	{
		yield return StartCoroutine(InitializeData(CommonService.instance.GetFreeCoinsList()));
	}

    public EnumRandomGameType GetRandomGameType()
    {
        // Cumulative pick in dictionary order. With rates 30, 50 and 20, a roll of 65 passes 30,
        // stops at 80 and returns the second type. If the rates sum below the roll, NONE comes
        // back.
        int probability = RNGController.GetRandomRange(1,100,RNGController.RANDOM_TYPE.UNITY_RANDOM);
        int total = 0;
        EnumRandomGameType randomGame = EnumRandomGameType.NONE;
        
        foreach (KeyValuePair<EnumRandomGameType, GiftFreeCoinsModel> kv in this.data)
        {
            GiftFreeCoinsModel giftFreeCoinsModel = kv.Value;
            total += giftFreeCoinsModel.SelectRate;
            
            if (probability <= total)
            {
                randomGame = giftFreeCoinsModel.RandomGameType;
                break;
            }   
        }
        return randomGame;
    }

	public int GetCoinsMultiplier()
	{
		// A missing COINS entry falls back to 1, so the reward is just the bet times the lines.
		if (this.data.ContainsKey(EnumRandomGameType.COINS))
		{
			return data[EnumRandomGameType.COINS].CoinsMultiplier;
		}
		else
		{
			return 1;
		}
	}
}
