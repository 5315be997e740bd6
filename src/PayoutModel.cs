/*
 * Holds the payout list for one symbol in one stage. SymbolID and MatchPayouts have no setters, so
 * they are fixed once built, either from values or from a Parse row whose match_payouts array is
 * converted to a List<int>. ToString joins the payouts with commas.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Payout model.
/// </summary>
public class PayoutModel
{
    /// <summary>
    /// Table name for the rows this model is read from; nothing in this class uses it.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblPayout"; 
    #region Property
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
    /// Gets the symbol ID.
    /// </summary>
    private int symbolID;
    public int SymbolID
    {
        get { return symbolID; }
    }

    /// <summary>
    /// Gets the match payouts.
    /// </summary>
    private List<int> matchPayouts;
    public List<int> MatchPayouts
    {
        get { return matchPayouts; }
    }
    #endregion

    /// <summary>
    /// stageNumber stays 0 here, and the list is stored by reference, not copied.
    /// </summary>
    public PayoutModel(int symbolID, List<int> matchPayouts)
    {
        this.symbolID = symbolID;
        this.matchPayouts = matchPayouts;
    }

    

    public PayoutModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("stage_number"))
            stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("symbol_id"))
            symbolID = parseObject.Get<int>("symbol_id");

        // Without match_payouts the list stays null.
        if (parseObject.ContainsKey("match_payouts"))
        {
            var parseList = parseObject.Get<List<object>>("match_payouts");
            matchPayouts = new List<int>();
            for (var i = 0; i < parseList.Count; i++)
            {
                // Each element is read through its text form, so [0, 5, 20] yields 0, 5, 20 in
                // order.
                matchPayouts.Add(int.Parse(parseList[i].ToString()));
            }
        }
    }

    public override string ToString()
    {
        var list = new System.Text.StringBuilder();
        for (int i = 0; i < matchPayouts.Count; i++)
        {
            list.Append(matchPayouts[i]);
            // A comma goes after every payout but the last: 0, 5, 20 prints as "0, 5, 20".
            if (i != matchPayouts.Count - 1)
                list.Append(", ");
        }
        return string.Format("[PayoutModel: stageNumber={0}, symbolID={1}, matchPayouts={2}]", stageNumber, symbolID, list.ToString());
    }
}
