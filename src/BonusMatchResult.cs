/*
 * Holds a bonus outcome: how many bonus symbols matched and where they sit. Both values can be
 * changed after construction, and ToString prints them for logging.
 */
using System.Collections.Generic;

public class BonusMatchResult
{
	private int matchCount;
	private List<SymbolPosition> bonusSymbolPositionList;

	/// <summary>
	/// Keeps the caller's list reference, so later changes to that list show through
	/// BonusSymbolPositionList.
	/// </summary>
	public BonusMatchResult (int matchCount, List<SymbolPosition> bonusSymbolPositionList)
	{
		this.matchCount = matchCount;
		this.bonusSymbolPositionList = bonusSymbolPositionList;
	}

	public int MatchCount {
		get {
			return matchCount;
		}
		set {
			matchCount = value;
		}
	}

	public List<SymbolPosition> BonusSymbolPositionList {
		get {
			return bonusSymbolPositionList;
		}
		set {
			bonusSymbolPositionList = value;
		}
	}

    public override string ToString()
    {
        return string.Format("[BonusMatchResult: matchCount={0}, bonusSymbolPositionList={1}]",
             matchCount,
             bonusSymbolPositionList);
    }
}
