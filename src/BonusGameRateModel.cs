/*
 * Holds one bonus-game rate row: for a stage and a reel, a select count paired with a select rate.
 * It is built either from values or from a Parse row, and this class never writes anything back to
 * Parse.
 */
using UnityEngine;

/// <summary>
/// Bonus game rate model
/// </summary>
public class BonusGameRateModel
{
    /// <summary>
    /// Table name for the rows this model is read from; nothing in this class uses it.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblBonusGameRate"; 

    #region Property

    private int stageNumber;
    public int StageNumber
    {
        get { return stageNumber; }
        set { stageNumber = value; }
    }

    private int reelIndex;
    public int ReelIndex
    {
        get { return reelIndex; }
        set { reelIndex = value; }
    }

    private int selectCount;
    public int SelectCount
    {
        get { return selectCount; }
        set { selectCount = value; }
    }

    private int selectRate;
    public int SelectRate
    {
        get { return selectRate; }
        set { selectRate = value; }
    }

    #endregion

    public BonusGameRateModel(int stageNumber, int reelIndex, int selectCount, int selectRate)
    {
        this.stageNumber = stageNumber;
        this.reelIndex = reelIndex;
        this.selectCount = selectCount;
        this.selectRate = selectRate;
    }

    

    /// <summary>
    /// Each column is read only when present, so an absent one leaves its field at 0; the row's
    /// ObjectId is not kept.
    /// </summary>
    public BonusGameRateModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("reel_index"))
            reelIndex = parseObject.Get<int>("reel_index");

        if (parseObject.ContainsKey("select_count"))
            selectCount = parseObject.Get<int>("select_count");

        if (parseObject.ContainsKey("select_rate"))
            selectRate = parseObject.Get<int>("select_rate");
    }

    public override string ToString()
    {
        return string.Format("[BonusGameRateModel: StageNumber={0}, ReelIndex={1}, SelectCount={2}, SelectRate={3}]",
                             StageNumber, ReelIndex, SelectCount, SelectRate);
    }
}
