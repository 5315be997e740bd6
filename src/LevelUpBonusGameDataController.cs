/*
 * Loads the level-up bonus entries from CommonService and picks which bonus game, if any, a player
 * gets on reaching a level. An entry qualifies by its fixed level list or by a start level plus a
 * repeating interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TypeDefine;

public class LevelUpBonusGameDataController : AbstractSlotDataController<LevelUpBonusGameDataController, EnumRandomGameType, LevelUpBonusGameModel>
{
	public override IEnumerator Initialize(int stageNumber)
	{
		yield return StartCoroutine(InitializeData(CommonService.instance.GetLevelUpBonusGameList()));
	}

    public EnumRandomGameType LaunchBonusRandomGame(int currentUserLevel)
    {
        List<EnumRandomGameType> limitList = new List<EnumRandomGameType>();
        foreach (KeyValuePair<EnumRandomGameType, LevelUpBonusGameModel> kv in this.data)
        {
            // A type that matches both its fixed list and its interval is added twice, which
            // doubles its share of the draw.
            if (kv.Value.FixedLevel != null && kv.Value.FixedLevel.Contains(currentUserLevel))
            {
                limitList.Add(kv.Key);
            }

            // 4 : 시작레벨
            // 4 : 인터벌
            if (kv.Value.LevelInterval > 0 && kv.Value.StartLevel <= currentUserLevel && ((currentUserLevel - kv.Value.StartLevel) % kv.Value.LevelInterval == 0))
            {
                // Interval rule: with start 4 and interval 4, levels 4, 8 and 12 qualify. Level 10
                // gives (10 - 4) % 4 = 2 and does not. An interval of 0 turns this rule off.
                limitList.Add(kv.Key);
            }
        }

        // When no type qualifies, the result is NONE.
        if (limitList.Count > 0)
        {
            int index = RNGController.GetRandomRange(0, limitList.Count - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM);
            return limitList[index];
        }

        return EnumRandomGameType.NONE;
    }
}
