/*
 * Describes one bonus-game score entry: the stage, reel and selected count it belongs to, a score,
 * how that score is applied (SCORE_TYPE) and a strip type. The value constructor leaves
 * stageNumber and selectedCount at 0. The Parse constructor reads each column only when present
 * and casts the integer score_type and strip_type columns to their enums.
 */
using UnityEngine;

/// <summary>
/// Bonus game score model
/// </summary>
public class BonusGameScoreModel
{
    #region Property

    /// <summary>
    /// Table name for the rows this model is read from; nothing in this class uses it.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblBonusGameScore"; 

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

    private int selectedCount;
    public int SelectedCount
    {
        get { return selectedCount; }
        set { selectedCount = value; }
    }

    private int score;
    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    private SCORE_TYPE scoreType;
    public SCORE_TYPE ScoreType
    {
        get { return scoreType; }
        set { scoreType = value; }
    }

    private EnumStripType stripType;
    public EnumStripType StripType
    {
        get { return stripType; }
        set { stripType = value; }
    }
    #endregion

    /// <summary>
    /// The score type.
    /// </summary>
    public enum SCORE_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so MULTIPLY is 2 and COUNT is 3; a stored score_type of 2 reads
        /// back as MULTIPLY, and a field left at its default 0 matches no member.
        /// </summary>
        ADD = 1,
        MULTIPLY,
        COUNT
    }

    public BonusGameScoreModel(int reelIndex, int score, SCORE_TYPE scoreType, EnumStripType enumStripType)
    {
        this.reelIndex = reelIndex;
        this.score = score;
        this.scoreType = scoreType;
        this.stripType = enumStripType;
    }

    

    public BonusGameScoreModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("reel_index"))
            reelIndex = parseObject.Get<int>("reel_index");

        if (parseObject.ContainsKey("selected_count"))
            selectedCount = parseObject.Get<int>("selected_count");

        if (parseObject.ContainsKey("score"))
            score = parseObject.Get<int>("score");

        // The cast does no range check: an integer with no member, such as 7, is kept as an
        // unnamed SCORE_TYPE value and prints as the number in ToString.
        if (parseObject.ContainsKey("score_type"))
            scoreType = (SCORE_TYPE)parseObject.Get<int>("score_type");

        if (parseObject.ContainsKey("strip_type"))
            stripType = (EnumStripType)parseObject.Get<int>("strip_type");

    }

    public override string ToString()
    {
        // selectedCount does not appear in this text.
        return string.Format("[BonusGameScoreModel: stageNumber={0}, reelIndex={1}, score={2}, scoreType={3}, stripType={4}]", stageNumber, reelIndex, score, scoreType, stripType);
    }
}
