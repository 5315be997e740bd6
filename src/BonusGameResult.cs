using UnityEngine;

/// <summary>
/// Bonus game result.<br/>
/// 사용자가 획득한 보너스 게임에 대해서 결과를 기록해둡니다.<br/>
/// </summary>
public class BonusGameResult
{
    /// <summary>
    /// Result type of BonusGame result. 
    /// </summary>
    public enum TYPE
    {
        /// <summary>
        /// 일반 보너스 게임
        /// </summary>
        BONUS_GAME,

        /// <summary>
        /// 멀티와일드 보너스 게임 
        /// </summary>
        MULTIPLY_WILD,
    }

    private TYPE type; // 보너스 게임 타입
    private long sumCoins;
    private int multipleValue = 1;
    private int betCoins;
    private long totalCoins;

    /// <summary>
    /// The bet is fixed here, and every added reel recomputes the total from it.
    /// </summary>
    public BonusGameResult(int betCoins)
    {
        this.betCoins = betCoins;
    }


    /// <summary>
    /// Result 는 돈을 계산하기 위해서 더해줍니다
    /// </summary>
    public void AddBonusGameResultPerReel(int selectedCount, BonusGameScoreModel scoreModel)
    {
        // ADD scores accumulate, weighted by the selected count. A MULTIPLY score replaces the
        // multiplier instead of compounding, so the last one wins. Example: 30 x2 plus 50 x1 gives
        // 110; with bet 10 and multiplier 3 the total is 3300.
        if (scoreModel.ScoreType == BonusGameScoreModel.SCORE_TYPE.ADD)
        {
            sumCoins += scoreModel.Score * selectedCount;
        }
        else if (scoreModel.ScoreType == BonusGameScoreModel.SCORE_TYPE.MULTIPLY)
        {
            multipleValue = scoreModel.Score;
        }

        // sumCoins is long, so the product is computed in long.
        totalCoins = sumCoins * betCoins * multipleValue;
    }

    public TYPE Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    public long SumCoins
    {
        get
        {
            return sumCoins;
        }
    }

    public int MultipleValue
    {
        get
        {
            return multipleValue;
        }
    }

    public int BetCoins
    {
        get
        {
            return betCoins;
        }
    }

    public long TotalCoins
    {
        get
        {
            return totalCoins;
        }
        // An assigned total lasts only until the next AddBonusGameResultPerReel, which recomputes
        // it.
        set
        {
            totalCoins = value;
        }
    }


}
