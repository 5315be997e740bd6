/*
 * Holds one reel strip: its stage, strip type, reel index, strip index, a probability and the list
 * of integers on the strip. Instances come from an empty constructor, a Parse row or a JSON
 * dictionary. GetParseObject writes all six columns back under the same keys the loaders read,
 * with the strip type as its integer and the strip as a List<object>, so loading a row and writing
 * it again keeps every column.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reel strip data model.
/// </summary>
public class ReelStripDataModel
{
    /// <summary>
    /// Table name given to the ParseObject that GetParseObject builds.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblReelStripData"; 
    #region Property

    /// <summary>
    /// Set only by the Parse constructor, so GetParseObject can carry the row's ObjectId back; null
    /// for other construction paths.
    /// </summary>
    private string objectID;
    private int _stageNumber;
    private EnumStripType _stripType;
    private int _reelIndex;
    /// <summary>
    /// Defaults to 1, not 0, so a row or dictionary without strip_index, or an object from the
    /// empty constructor, reports strip index 1.
    /// </summary>
    private int _stripIndex = 1;
    private int _probability;
    private List<int> _reelStrip;

    public int StageNumber
    {
        get { return _stageNumber; }
        set { _stageNumber = value; }
    }

    public EnumStripType StripType
    {
        get { return _stripType; }
        set { _stripType = value; }
    }

    public int ReelIndex
    {
        get { return _reelIndex; }
        set { _reelIndex = value; }
    }

    public int StripIndex
    {
        get { return this._stripIndex; }
        set { this._stripIndex = value; }
    }

    public int Probability
    {
        get { return _probability; }
        set { _probability = value; }
    }

    public List<int> ReelStrip
    {
        get { return _reelStrip; }
        set { _reelStrip = value; }
    }

    #endregion

    /// <summary>
    /// Leaves every field at its default, StripIndex at 1 and ReelStrip null; ReelStrip must be
    /// assigned before GetParseObject or ToString, which both walk the list.
    /// </summary>
    public ReelStripDataModel()
    {
        
    }

    

    public ReelStripDataModel(Parse.ParseObject parseObject)
    {
        this.objectID = parseObject.ObjectId;

        // Each column is read only when present, so missing ones keep their defaults.
        if (parseObject.ContainsKey("stage_number"))
            _stageNumber = parseObject.Get<int>("stage_number");

        if (parseObject.ContainsKey("strip_type"))
            _stripType = (EnumStripType)parseObject.Get<int>("strip_type");

        if (parseObject.ContainsKey("reel_index"))
            _reelIndex = parseObject.Get<int>("reel_index");

        if (parseObject.ContainsKey("strip_index"))
            _stripIndex = parseObject.Get<int>("strip_index");

        if (parseObject.ContainsKey("probability"))
            _probability = parseObject.Get<int>("probability");

        if (parseObject.ContainsKey("reel_strip"))
        {
            var parseList = parseObject.Get<List<object>>("reel_strip");
            _reelStrip = new List<int>();
            for (var i = 0; i < parseList.Count; i++)
            {
                // Elements are converted through their text form, so [4, 1, 9] gives the strip 4,
                // 1, 9 in order.
                _reelStrip.Add(int.Parse(parseList[i].ToString()));
            }
        }

    }
    
    /// <summary>
    /// Reads the same keys as the Parse constructor; the argument must be a Dictionary&lt;string,
    /// object&gt; or the cast throws, and objectID is not set from JSON.
    /// </summary>
    public ReelStripDataModel(object jsonObject)
    {
        var dic = (Dictionary<string, object>)jsonObject;

        if (dic.ContainsKey("stage_number"))
            _stageNumber = int.Parse(dic["stage_number"].ToString());

        if (dic.ContainsKey("strip_type"))
            _stripType = (EnumStripType)int.Parse(dic["strip_type"].ToString());

        if (dic.ContainsKey("reel_index"))
            _reelIndex = int.Parse(dic["reel_index"].ToString());

        if (dic.ContainsKey("strip_index"))
            _stripIndex = int.Parse(dic["strip_index"].ToString());

        if (dic.ContainsKey("probability"))
            _probability = int.Parse(dic["probability"].ToString());

        if (dic.ContainsKey("reel_strip"))
        {
            // reel_strip must already be a List<object>; any other type makes this cast throw.
            var parseList = (List<object>)dic["reel_strip"];
            _reelStrip = new List<int>();
            for (var i = 0; i < parseList.Count; i++)
            {
                _reelStrip.Add(int.Parse(parseList[i].ToString()));
            }
        }
    }

    public Parse.ParseObject GetParseObject()
    {
        Parse.ParseObject parseObject = new Parse.ParseObject(PARSE_TABLE_NAME);
        parseObject.ObjectId = this.objectID;
        parseObject["stage_number"] = this._stageNumber;
        // The enum is written as its integer, matching the int cast the constructors use to read
        // it back.
        parseObject["strip_type"] = (int)this._stripType;
        parseObject["reel_index"] = this._reelIndex;
        parseObject["strip_index"] = this._stripIndex;
        parseObject["probability"] = this._probability;

        // The strip is copied into a new List<object>, the element type the constructors read
        // arrays as, so the written list is separate from _reelStrip.
        List<object> parseList = new List<object>();
        for (int i = 0; i < _reelStrip.Count; i++)
        {
            parseList.Add(_reelStrip[i]);
        }

        parseObject["reel_strip"] = parseList;

        return parseObject;
    }

    public override string ToString()
    {
        var text = new System.Text.StringBuilder();
        for (int i = 0; i < _reelStrip.Count; i++)
        {
            text.Append(_reelStrip[i]);
            // A separator goes after every value but the last, so a strip 4, 1, 9 prints as "4, 1,
            // 9".
            if (i != _reelStrip.Count - 1)
                text.Append(", ");
        }
        return string.Format("[ReelStripDataModel: objectID={0}, stageNumber={1}, stripType={2}, reelIndex={3}, stripIndex={4}, probability={5}, reelStrip={6}]", objectID, _stageNumber, _stripType, _reelIndex, _stripIndex, _probability, text.ToString());
    }
}
