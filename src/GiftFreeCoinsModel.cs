/*
 * Holds one gift-free-coins entry: a random game type, a coin multiplier, a select rate and a spin
 * count. It is built from values or from a Parse row. The row's random_game_type integer is cast
 * to EnumRandomGameType, and any column that is absent leaves its field at 0.
 */
using UnityEngine;

/// <summary>
/// Gift free coins model.
/// </summary>
public class GiftFreeCoinsModel
{
    /// <summary>
    /// Table name for the rows this model is read from; nothing in this class uses it.
    /// </summary>
    public static readonly string PARSE_TABLE_NAME = "TblGiftFreeCoins";
    #region property

    private EnumRandomGameType randomGameType;
    public EnumRandomGameType RandomGameType
    {
        get { return randomGameType; }
        set { randomGameType = value; }
    }

    private int coinsMultiplier;
    public int CoinsMultiplier
    {
        get { return coinsMultiplier; }
        set { coinsMultiplier = value; }
    }

    private int selectRate;
    public int SelectRate
    {
        get { return selectRate; }
        set { selectRate = value; }
    }

    private int spinCount;
    public int SpinCount
    {
        get { return spinCount; }
        set { spinCount = value; }
    }

    #endregion

    public GiftFreeCoinsModel(EnumRandomGameType randomGameType, int coinsMultiplier, int selectRate, int spinCount)
    {
        this.randomGameType = randomGameType;
        this.coinsMultiplier = coinsMultiplier;
        this.selectRate = selectRate;
        this.spinCount = spinCount;
    }

    

    public GiftFreeCoinsModel(Parse.ParseObject parseObject)
    {
        if (parseObject.ContainsKey("random_game_type"))
            randomGameType = (EnumRandomGameType)parseObject.Get<int>("random_game_type");

        // Remaining columns are read only when present; a row holding only random_game_type yields
        // 0 for multiplier, rate and spin count.
        if (parseObject.ContainsKey("coins_multiplier"))
            coinsMultiplier = parseObject.Get<int>("coins_multiplier");

        if (parseObject.ContainsKey("select_rate"))
            selectRate = parseObject.Get<int>("select_rate");

        if (parseObject.ContainsKey("spin_count"))
            spinCount = parseObject.Get<int>("spin_count");

    }

    public override string ToString()
    {
        return string.Format("[GiftFreeCoinsModel: RandomGameType={0}, CoinsMultiplier={1}, SelectRate={2}, SpinCount={3}]",
            RandomGameType, CoinsMultiplier, SelectRate, SpinCount);
    }
}
