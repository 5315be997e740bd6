/*
 * Collects everything one spin produced: each winning pay line, the bonus, scatter and jackpot
 * outcomes, the bet, the rate model used, and a list of the symbol positions in normal wins with
 * no repeats. Only AddNormalMatchResult raises TotalWinCoins, by each line's payout; the other
 * results and the NormalMatchList setter leave the total unchanged. ToString summarises the total,
 * the normal lines and the bonus.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class SlotSpinResultEntity
{
    private List<SymbolPosition> allNormalMatchSymbolList = new List<SymbolPosition>();
    public List<SymbolPosition> AllNormalMatchSymbolList
    {
        get { return allNormalMatchSymbolList; }
    }
    /// <summary>
    /// Skips a position already in the list, judged by SymbolPosition's equality, so a cell on
    /// several winning lines is listed once; each check scans the whole list.
    /// </summary>
    public void AddAllNormalMatchSymbolList(SymbolPosition symbolPosition)
    {
        if (!allNormalMatchSymbolList.Contains(symbolPosition))
        {
            allNormalMatchSymbolList.Add(symbolPosition);
        }
    }

    private List<NormalMatchLineResult> normalMatchList;

    public List<NormalMatchLineResult> NormalMatchList
    {
        get
        {
            return normalMatchList;
        }

        // Replacing the list does not recompute TotalWinCoins from its contents.
        set
        {
            normalMatchList = value;
        }
    }

    public void AddNormalMatchResult(NormalMatchLineResult normalMatchResult)
    {
        // The list stays null until the first line win, so readers of NormalMatchList must handle
        // null for a spin with no line wins.
        if (normalMatchList == null)
        {
            normalMatchList = new List<NormalMatchLineResult>();
        }

        normalMatchList.Add(normalMatchResult);
        // For example, adding lines that pay 50 and 20 raises the total by 70 from whatever it
        // held before.
        totalWinCoins += normalMatchResult.PayoutCoins;
    }

    private BonusMatchResult bonusMatch;
    private ScatterMatchResult scatterMatch;
    private JackpotMatchResult jackpotMatch;

    private long totalWinCoins;
    private long betCoins;
    private int betLines;

    private ReelStripRateModel reelStripRateModel;

    public BonusMatchResult BonusMatch
    {
        get
        {
            return bonusMatch;
        }

        set
        {
            bonusMatch = value;
        }
    }

    public ScatterMatchResult ScatterMatch
    {
        get
        {
            return scatterMatch;
        }

        set
        {
            scatterMatch = value;
        }
    }

    public JackpotMatchResult JackpotMatch
    {
        get
        {
            return jackpotMatch;
        }

        set
        {
            jackpotMatch = value;
        }
    }

    public long TotalWinCoins
    {
        get
        {
            return totalWinCoins;
        }

        set
        {
            totalWinCoins = value;
        }
    }

    public long BetCoins
    {
        get
        {
            return betCoins;
        }

        set
        {
            betCoins = value;
        }
    }

    public int BetLines
    {
        get
        {
            return betLines;
        }

        set
        {
            betLines = value;
        }
    }

    public ReelStripRateModel ReelStripRateModel
    {
        get
        {
            return reelStripRateModel;
        }

        set
        {
            reelStripRateModel = value;
        }
    }

    /// <summary>
    /// Scatter, jackpot, bet, rate model and the symbol position list are left out of this text.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("Total Win Coins ====").Append(totalWinCoins).AppendLine();

        if (normalMatchList != null)
        {
            sb.Append("Normal Match List ====").AppendLine();
            for (int i = 0; i < normalMatchList.Count; i++)
            {
                sb.Append(normalMatchList[i].ToString()).AppendLine();
            }
        }

        if (bonusMatch != null)
        {
            sb.Append("Bonus Match List ====").AppendLine();
            sb.Append(bonusMatch.ToString()).AppendLine();
        }

        return sb.ToString();
    }
}
