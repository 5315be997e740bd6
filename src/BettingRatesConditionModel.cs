/*
 * Holds one betting-condition row: a stage number, a user level, a basic bet-coin amount and an
 * increment. Instances come from direct values, a Parse row or a JSON dictionary. Each of these
 * paths copies the basic amount into TotalBetCoinsCondition, because no source supplies a total.
 * GetParseObject writes the four stored columns back under the same keys the constructors read, so
 * those values survive a round trip; the total is not written and starts again from the basic
 * amount on the next load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Betting rates condition model.
/// </summary>
public class BettingRatesConditionModel
{
    /// <summary>
    /// Table name given to the ParseObject that GetParseObject builds.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblBettingRates"; 
    #region Property
    /// <summary>
    /// Kept from a Parse row so GetParseObject can hand back the same ObjectId; objects built from
    /// values or JSON leave it null.
    /// </summary>
    private string ObjectID;

    private int stageNumber;
    public int StageNumber
    {
        get { return stageNumber; }
        set { stageNumber = value; }
    }

    private int userLevel;
    public int UserLevel
    {
        get { return userLevel; }
        set { userLevel = value; }
    }

    private long basicBetCoinsCondition;
    public long BasicBetCoinsCondition
    {
        get { return basicBetCoinsCondition; }
        set { basicBetCoinsCondition = value; }
    }

    private int incrementBetCoinsCondition;
    public int IncrementBetCoinsCondition
    {
        get { return incrementBetCoinsCondition; }
        set { incrementBetCoinsCondition = value; }
    }

    /// <summary>
    /// Never read from any source: each constructor sets it to basicBetCoinsCondition, so a row
    /// with basic 1000 starts with a total of 1000.
    /// </summary>
    private long totalBetCoinsCondition;
    public long TotalBetCoinsCondition
    {
        get { return totalBetCoinsCondition; }
        set { totalBetCoinsCondition = value; }
    }
    #endregion

    /// <summary>
    /// stageNumber is not a parameter here and stays 0.
    /// </summary>
    public BettingRatesConditionModel(int userLevel, long basicBetCoinsCondition, int incrementBetCoinsCondition)
    {
        this.userLevel = userLevel;
        this.basicBetCoinsCondition = basicBetCoinsCondition;
        this.incrementBetCoinsCondition = incrementBetCoinsCondition;
        this.totalBetCoinsCondition = basicBetCoinsCondition;
    }

    

    public BettingRatesConditionModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ObjectId != null)
            ObjectID = parseObject.ObjectId;

        // Each column is read only when the row contains it, so a missing column leaves its field
        // at 0.
        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("user_level"))
            userLevel = parseObject.Get<int>("user_level");

        if (parseObject.ContainsKey("basic_bet_coins_condition"))
            basicBetCoinsCondition = parseObject.Get<long>("basic_bet_coins_condition");

        if (parseObject.ContainsKey("increment_bet_coins_condition"))
            incrementBetCoinsCondition = parseObject.Get<int>("increment_bet_coins_condition");

        totalBetCoinsCondition = basicBetCoinsCondition;
    }
    
    /// <summary>
    /// The argument must be a Dictionary&lt;string, object&gt; or the cast throws
    /// InvalidCastException. Each value goes through ToString before int.Parse or long.Parse, so
    /// 1500 and "1500" both give 1500, and text that isn't an integer throws FormatException.
    /// </summary>
    public BettingRatesConditionModel(object jsonObject)
    {
        var dic = (Dictionary<string, object>)jsonObject;

        if (dic.ContainsKey("stage_number"))
            stageNumber = int.Parse(dic["stage_number"].ToString());

        if (dic.ContainsKey("user_level"))
            userLevel = int.Parse(dic["user_level"].ToString());

        if (dic.ContainsKey("basic_bet_coins_condition"))
            basicBetCoinsCondition = long.Parse(dic["basic_bet_coins_condition"].ToString());

        if (dic.ContainsKey("increment_bet_coins_condition"))
            incrementBetCoinsCondition = int.Parse(dic["increment_bet_coins_condition"].ToString());

        totalBetCoinsCondition = basicBetCoinsCondition;
    }

    public Parse.ParseObject GetParseObject()
    {
        Parse.ParseObject parseObject = new Parse.ParseObject(PARSE_TABLE_NAME);
        parseObject.ObjectId = ObjectID;
        parseObject["stage_number"] = stageNumber;
        parseObject["user_level"] = userLevel;
        parseObject["basic_bet_coins_condition"] = basicBetCoinsCondition;
        parseObject["increment_bet_coins_condition"] = incrementBetCoinsCondition;

        return parseObject;
    }

    public override string ToString()
    {
        return string.Format("[BettingRatesConditionModel: StageNumber={0}, UserLevel={1}, BasicBetCoinsCondition={2}, IncrementBetCoinsCondition={3}, TotalBetCoinsCondition={4}]",
                             StageNumber, UserLevel, BasicBetCoinsCondition, IncrementBetCoinsCondition, TotalBetCoinsCondition);
    }
}
