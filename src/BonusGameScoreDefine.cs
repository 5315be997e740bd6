/*
 * Picks a bonus-game score for a reel from a fixed static table: reels 1 to 4 hold ADD scores and
 * reel 5 holds MULTIPLY scores, with entries tagged by strip type. GetScore keeps only the entries
 * for the current strip type and returns one of them at random.
 * BonusGameResult.AddBonusGameResultPerReel then adds an ADD score times the selected count, or
 * takes a MULTIPLY score as the multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

/// 보너스게임 우승 값들에 대해서 여기서 코딩해둔다.
public class BonusGameScoreDefine
{

    /// <summary>
    /// Keyed by reel index 1 to 5. Reels 1 to 4 have one entry per strip type, so their pick is
    /// fixed. Reel 5 has three entries per type: NONE draws from multipliers 1, 1 and 2, and
    /// CHANCE_ORANGE from 1, 3 and 4.
    /// </summary>
    private static Dictionary<int, List<BonusGameScoreModel>> dictBonusGameRates = new Dictionary<int, List<BonusGameScoreModel>>()
    {
        {
            1, new List<BonusGameScoreModel>(){
                new BonusGameScoreModel(1,20,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.NONE),
                new BonusGameScoreModel(1,30,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(1,30,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(1,50,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_ORANGE)
            }
        },{
            2, new List<BonusGameScoreModel>(){
                new BonusGameScoreModel(2,30,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.NONE),
                new BonusGameScoreModel(2,40,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(2,50,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(2,80,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_ORANGE)
            }
        },{
            3, new List<BonusGameScoreModel>(){
                new BonusGameScoreModel(3,50,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.NONE),
                new BonusGameScoreModel(3,60,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(3,80,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(3,100,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_ORANGE)
            }
        },{
            4, new List<BonusGameScoreModel>(){
                new BonusGameScoreModel(4,80,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.NONE),
                new BonusGameScoreModel(4,100,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(4,100,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(4,200,BonusGameScoreModel.SCORE_TYPE.ADD, EnumStripType.CHANCE_ORANGE)
            }
        },{
            5, new List<BonusGameScoreModel>(){
                new BonusGameScoreModel(5,1,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.NONE),
                new BonusGameScoreModel(5,1,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(5,1,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(5,1,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_ORANGE),

                new BonusGameScoreModel(5,1,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.NONE),
                new BonusGameScoreModel(5,2,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(5,2,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(5,3,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_ORANGE),

                new BonusGameScoreModel(5,2,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.NONE),
                new BonusGameScoreModel(5,3,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_GREEN),
                new BonusGameScoreModel(5,4,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_BLUE),
                new BonusGameScoreModel(5,4,BonusGameScoreModel.SCORE_TYPE.MULTIPLY, EnumStripType.CHANCE_ORANGE)
            }
        }
    };

    /// <summary>
    /// Returns null when reelIndex has no table entry, such as 0 or 6; a model comes back only for
    /// keys 1 to 5.
    /// </summary>
    public static BonusGameScoreModel GetScore(int reelIndex, EnumStripType stageState)
    {
        BonusGameScoreModel scoreModel = null;

        if (dictBonusGameRates.ContainsKey(reelIndex))
        {
            List<BonusGameScoreModel> origins = dictBonusGameRates[reelIndex];
            // A fresh list is built on each call, so the static table is filtered without being
            // changed; the returned model is the shared table instance, not a copy.
            List<BonusGameScoreModel> reelArray = new List<BonusGameScoreModel>();

            for (int i = 0; i < origins.Count; i++)
            {
                // A chance strip type takes only entries tagged with exactly that type; any other
                // type falls back to the NONE entries, so a non-chance stage on reel 3 always
                // yields the 50 ADD score.
                if (StripTypeHelper.IsChanceStrip(stageState))
                {
                    if (origins[i].StripType == stageState)
                        reelArray.Add(origins[i]);
                }
                else
                {
                    if (origins[i].StripType == EnumStripType.NONE)
                        reelArray.Add(origins[i]);
                }
            }

            // The bounds passed are 0 and Count - 1. If no entry matched stageState, reelArray is
            // empty and indexing it throws ArgumentOutOfRangeException instead of returning null.
            int randomIndex = RNGController.GetRandomRange(0, reelArray.Count - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM);
            scoreModel = reelArray[randomIndex];
        }

        return scoreModel;
    }


}
