/*
 * Holds, for one stage and reel, a list of integer wild rates. The Parse constructor turns the
 * row's wild_rates array, which arrives as a list of objects, into a List<int>. ToString joins the
 * rates with commas after the stage and reel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Boss wild rate model
/// </summary>
public class BossWildRateModel
{
    public static readonly string PARSE_TABLE_NAME = "TblBossWildRate"; 

    /// <summary>
    /// Gets or sets the stage number.
    /// </summary>
    private int stageNumber;
    public int StageNumber
    {
        get { return stageNumber; }
        set { stageNumber = value; }
    }

    /// <summary>
    /// Gets or sets the reel index.
    /// </summary>
    private int reelIndex;
    public int ReelIndex
    {
        get { return reelIndex; }
        set { reelIndex = value; }
    }

    /// <summary>
    /// Gets or sets the wild rates.
    /// </summary>
    /// <value>The wild rates.</value>
    private List<int> wildRates;
    public List<int> WildRates
    {
        get { return wildRates; }
        set { wildRates = value; }
    }
    
    /// <summary>
    /// The caller's list is stored by reference, so later changes to it show through WildRates;
    /// stageNumber stays 0.
    /// </summary>
    public BossWildRateModel(int reelIndex, List<int> wildRates)
    {
        this.reelIndex = reelIndex;
        this.wildRates = wildRates;
    }

    

    public BossWildRateModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("reel_index"))
            reelIndex = parseObject.Get<int>("reel_index");

        // When the row has no wild_rates, the list stays null.
        if (parseObject.ContainsKey("wild_rates"))
        {
            var parseList = parseObject.Get<List<object>>("wild_rates");
            wildRates = new List<int>();
            for (var i = 0; i < parseList.Count; i++)
            {
                // Each element is converted through its text form, so both numbers and numeric
                // strings are accepted; an array [5, 10, 15] becomes 5, 10, 15 in the same order.
                wildRates.Add(int.Parse(parseList[i].ToString()));
            }
        }
    }

    public override string ToString()
    {
        var list = new System.Text.StringBuilder();
        for (int i = 0; i < wildRates.Count; i++)
        {
            list.Append(wildRates[i]);
            // The separator follows every item except the last: rates 5, 10, 15 produce "5, 10,
            // 15", and an empty list produces an empty string.
            if (i != wildRates.Count - 1)
                list.Append(", ");
        }

        return string.Format("[BossWildRateModel: StageNumber={0}, ReelIndex={1}, WildRates={2}]", StageNumber, ReelIndex, list.ToString());
    }
}
