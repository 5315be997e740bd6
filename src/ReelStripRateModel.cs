/*
 * Holds the rate settings for one strip type in one stage: a basic rate, an increment, a total
 * rate and its maximum, a keep-count range with a random and a current keep count, and a
 * user-level range. It is built from values, a Parse row or a JSON dictionary; every path sets
 * currentKeepCount to 1. Only the value constructor sets totalRate to basicRate, while the Parse
 * and JSON paths read total_rate when present. GetParseObject writes the configured columns back
 * but not totalRate, randomKeepCount or currentKeepCount, so those three are not saved through it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reel strip rate model.
/// </summary>
public class ReelStripRateModel 
{
    /// <summary>
    /// Table name given to the ParseObject that GetParseObject builds.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblReelStripRate";
    #region Property

    private EnumStripType stripType;
    public EnumStripType StripType
    {
        get { return stripType; }
        set { stripType = value; }
    }

    private int stageNumber;
    public int StageNumber
    {
        get { return stageNumber; }
        set { stageNumber = value; }
    }

    /// <summary>
    /// Set only from a Parse row so GetParseObject can carry its ObjectId back; the value and JSON
    /// constructors leave it null.
    /// </summary>
    private string objectID;

    private int basicRate;
    public int BasicRate
    {
        get { return basicRate; }
        set { basicRate = value; }
    }

    private int incrementRate;
    public int IncrementRate
    {
        get { return incrementRate; }
        set { incrementRate = value; }
    }

    /// <summary>
    /// Starts at basicRate in the value constructor, or at the total_rate column (0 when absent) in
    /// the Parse and JSON constructors.
    /// </summary>
    private int totalRate;
    public int TotalRate
    {
        get { return totalRate; }
        set { totalRate = value; }
    }

    private int maxRate;    //total rate max value
    public int MaxRate
    {
        get { return maxRate; }
        set { maxRate = value; }
    }

    private int minKeepCount;
    public int MinKeepCount
    {
        get { return minKeepCount; }
        set { minKeepCount = value; }
    }

    private int maxKeepCount;
    public int MaxKeepCount
    {
        get { return maxKeepCount; }
        set { maxKeepCount = value; }
    }

    /// <summary>
    /// No constructor sets it and GetParseObject does not write it, so it stays 0 until assigned
    /// through RandomKeepCount.
    /// </summary>
    private int randomKeepCount;
    public int RandomKeepCount
    {
        get { return randomKeepCount; }
        set { randomKeepCount = value; }
    }

    /// <summary>
    /// Starts at 1 on every construction path and is never read from or written to a row.
    /// </summary>
    private int currentKeepCount;    //current keep count
    public int CurrentKeepCount
    {
        get { return currentKeepCount; }
        set { currentKeepCount = value; }
    }

    private int minUserLevel;
    public int MinUserLevel
    {
        get { return minUserLevel; }
        set { minUserLevel = value; }
    }

    private int maxUserLevel;
    public int MaxUserLevel
    {
        get { return maxUserLevel; }
        set { maxUserLevel = value; }
    }

    #endregion

    /// <summary>
    /// stageNumber and objectID stay at their defaults. totalRate starts equal to basicRate, so
    /// basicRate 50 gives TotalRate 50, and both user-level bounds start at 0.
    /// </summary>
    public ReelStripRateModel(EnumStripType stripType,
        int basicRate, int incrementRate, int maxRate, int minKeepCount, int maxKeepCount)
    {
        this.stripType = stripType;
        this.basicRate = basicRate;
        this.incrementRate = incrementRate;
        this.totalRate = basicRate;
        this.maxRate = maxRate;
        this.minKeepCount = minKeepCount;
        this.maxKeepCount = maxKeepCount;
        this.currentKeepCount = 1;
        this.minUserLevel = 0;
        this.maxUserLevel = 0;
    }

    

    public ReelStripRateModel(Parse.ParseObject parseObject)
    {

        if (parseObject != null)
            this.objectID = parseObject.ObjectId;

        // Columns are read only when present, so a missing one leaves 0; here totalRate comes from
        // total_rate, not from basicRate, and is 0 when that column is absent.
        if (parseObject.ContainsKey("strip_type"))
            stripType = (EnumStripType)parseObject.Get<int>("strip_type");

        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("basic_rate"))
            basicRate = parseObject.Get<int>("basic_rate");

        if (parseObject.ContainsKey("increment_rate"))
            incrementRate = parseObject.Get<int>("increment_rate");

        if (parseObject.ContainsKey("total_rate"))
            totalRate = parseObject.Get<int>("total_rate");

        if (parseObject.ContainsKey("max_rate"))
            maxRate = parseObject.Get<int>("max_rate");

        if (parseObject.ContainsKey("min_keep_count"))
            minKeepCount = parseObject.Get<int>("min_keep_count");

        if (parseObject.ContainsKey("max_keep_count"))
            maxKeepCount = parseObject.Get<int>("max_keep_count");

        if (parseObject.ContainsKey("min_user_level"))
            minUserLevel = parseObject.Get<int>("min_user_level");

        if (parseObject.ContainsKey("max_user_level"))
            maxUserLevel = parseObject.Get<int>("max_user_level");

        // The current keep count has no column; it starts at 1 as in the other constructors.
        this.currentKeepCount = 1;
    }

    /// <summary>
    /// Reads the same keys as the Parse constructor. The argument must be a Dictionary&lt;string,
    /// object&gt; or the cast throws InvalidCastException; each value goes through ToString and
    /// int.Parse, so 20 and "20" both give 20, and other text throws FormatException.
    /// </summary>
    public ReelStripRateModel(object jsonObject)
    {
        var dic = (Dictionary<string, object>)jsonObject;

        if (dic.ContainsKey("strip_type"))
            stripType = (EnumStripType)int.Parse(dic["strip_type"].ToString());

        if (dic.ContainsKey("stage_number"))
            stageNumber = int.Parse(dic["stage_number"].ToString());
        
        if (dic.ContainsKey("basic_rate"))
            basicRate = int.Parse(dic["basic_rate"].ToString());
        
        if (dic.ContainsKey("increment_rate"))
            incrementRate = int.Parse(dic["increment_rate"].ToString());
        
        if (dic.ContainsKey("total_rate"))
            totalRate = int.Parse(dic["total_rate"].ToString());
        
        if (dic.ContainsKey("max_rate"))
            maxRate = int.Parse(dic["max_rate"].ToString());
        
        if (dic.ContainsKey("min_keep_count"))
            minKeepCount = int.Parse(dic["min_keep_count"].ToString());
        
        if (dic.ContainsKey("max_keep_count"))
            maxKeepCount = int.Parse(dic["max_keep_count"].ToString());

        if (dic.ContainsKey("min_user_level"))
            minUserLevel = int.Parse(dic["min_user_level"].ToString());
        
        if (dic.ContainsKey("max_user_level"))
            maxUserLevel = int.Parse(dic["max_user_level"].ToString());

        // As on the other paths, the keep count starts at 1.
        this.currentKeepCount = 1;
    }

    public Parse.ParseObject GetParseObject()
    {
        Parse.ParseObject parseObject = new Parse.ParseObject(PARSE_TABLE_NAME);
        parseObject.ObjectId = this.objectID;
        // The enum is written as its integer, matching the int cast both constructors use to read
        // it back.
        parseObject["strip_type"] = (int)this.stripType;
        parseObject["stage_number"] = this.stageNumber;
        parseObject["basic_rate"] = this.basicRate;
        parseObject["increment_rate"] = this.incrementRate;
        // max_rate and the keep-count and user-level bounds are written; total_rate is not, so a
        // row created only through this method has no total_rate, and reloading it gives TotalRate
        // 0.
        parseObject["max_rate"] = this.maxRate;
        parseObject["min_keep_count"] = this.minKeepCount;
        parseObject["max_keep_count"] = this.maxKeepCount;
        parseObject["min_user_level"] = this.minUserLevel;
        parseObject["max_user_level"] = this.maxUserLevel;

        return parseObject;
    }

    public override string ToString()
    {
        return string.Format("[ReelStripRateModel: StripType={0}, StageNumber={1}, BasicRate={2}, IncrementRate={3}, TotalRate={4}, MaxRate={5}, MinKeepCount={6}, MaxKeepCount={7}, RandomKeepCount={8}, CurrentKeepCount={9}, MinUserLevel={10}, MaxUserLevel={11}]",
                             StripType, StageNumber, BasicRate, IncrementRate, TotalRate, MaxRate, MinKeepCount, MaxKeepCount, RandomKeepCount, CurrentKeepCount, MinUserLevel, MaxUserLevel);
    }
}
