/*
 * Typed Parse object for TblCodeBetCoin rows: each property reads and writes the row field of the
 * same name through GetProperty and SetProperty, so its values live in the Parse object and not in
 * fields of this class.
 */
using UnityEngine;
using Parse;

/// <summary>
/// Parse Code BetCoin Model
/// </summary>
[ParseClassName("TblCodeBetCoin")]
public class CodeBetCoinModel : ParseObject
{

    [ParseFieldName("betCoinID")]
    public long betCoinID
    {
        get { return GetProperty<long>("betCoinID"); }
        set { SetProperty<long>(value, "betCoinID"); }
    }

    ///<summary>
    ///Coins
    ///</summary>
    [ParseFieldName("coins")]
    public long coins
    {
        get { return GetProperty<long>("coins"); }
        set { SetProperty<long>(value, "coins"); }
    }

    [ParseFieldName("betLevel")]
    public long betLevel
    {
        get { return GetProperty<long>("betLevel"); }
        set { SetProperty<long>(value, "betLevel"); }
    }
}
