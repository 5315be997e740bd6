/*
 * Describes one level-up bonus game entry: a random game type, an explicit list of levels, and a
 * start level with a level interval. It is built from values or from a Parse row. The fixed_level
 * array, delivered as objects, is converted to int one element at a time, and each other column is
 * read only when present.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level up bonus game model.
/// </summary>
public class LevelUpBonusGameModel
{
    /// <summary>
    /// Table name for the rows this model is read from; nothing in this class uses it.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblLevelUpBonusGame";
    #region Property

    private EnumRandomGameType randomGameType;
    public EnumRandomGameType RandomGameType
    {
        get { return randomGameType; }
        set { randomGameType = value; }
    }

    private List<int> fixedLevel;
    public List<int> FixedLevel
    {
        get { return fixedLevel; }
        set { fixedLevel = value; }
    }

    private int startLevel;
    public int StartLevel
    {
        get { return startLevel; }
        set { startLevel = value; }
    }

    private int levelInterval;
    public int LevelInterval
    {
        get { return levelInterval; }
        set { levelInterval = value; }
    }
    #endregion

    public LevelUpBonusGameModel(EnumRandomGameType randomGameType, List<int> fixedLevel, int startLevel, int levelInterval)
    {
        this.randomGameType = randomGameType;
        // The list is stored by reference, so the caller and this object share it.
        this.fixedLevel = fixedLevel;
        this.startLevel = startLevel;
        this.levelInterval = levelInterval;
    }

    

    public LevelUpBonusGameModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("random_game_type"))
            randomGameType = (EnumRandomGameType)parseObject.Get<int>("random_game_type");

        // Without a fixed_level column the list stays null.
        if (parseObject.ContainsKey("fixed_level"))
        {
            var parseList = parseObject.Get<List<object>>("fixed_level");
            fixedLevel = new List<int>();
            for (var i = 0; i < parseList.Count; i++)
            {
                // Conversion goes through text, so [3, 7] and ["3", "7"] both give 3, 7; an
                // element that isn't integer text throws FormatException.
                fixedLevel.Add(int.Parse(parseList[i].ToString()));
            }
        }

        if (parseObject.ContainsKey("start_level"))
            startLevel = parseObject.Get<int>("start_level");

        if (parseObject.ContainsKey("level_interval"))
            levelInterval = parseObject.Get<int>("level_interval");
    }

    public override string ToString()
    {
        return string.Format("[LevelUpBonusGameModel: RandomGameType={0}, FixedLevel={1}, StartLevel={2}, LevelInterval={3}]",
            RandomGameType, FixedLevel, StartLevel, LevelInterval);
    }
}
