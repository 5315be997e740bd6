/// <summary>
/// Read-only record of one winning pay line in a normal spin: the line, the matched symbol, the
/// match length, the coins paid and whether a wild symbol took part.
/// SlotSpinResultEntity.AddNormalMatchResult keeps these records in a list and adds each
/// PayoutCoins to the spin's total win. ToString labels the record NormalMatchResult and prints all
/// five values.
/// </summary>
public class NormalMatchLineResult
{
	private PayLine matchPayLine;
	private int matchSymbol;
	private int matchCount;
	private int payoutCoins;
	private bool hasWildSymbol;


	public NormalMatchLineResult( PayLine matchPayLine, int matchSymbol, int matchCount, int payoutCoins, bool hasWildSymbol )
	{
		this.matchPayLine = matchPayLine;
		this.matchSymbol = matchSymbol;
		this.matchCount = matchCount;
		this.payoutCoins = payoutCoins;
		this.hasWildSymbol = hasWildSymbol;
	}

	public PayLine MatchPayLine
	{
		get
		{
			return matchPayLine;
		}
	}

	public int MatchSymbol
	{
		get
		{
			return matchSymbol;
		}
	}

	public int MatchCount
	{
		get 
		{
			return matchCount;
		}
	}

	public int PayoutCoins 
	{
		get
		{
			return payoutCoins;
		}
	}

	public bool HasWildSymbol
	{
		get
		{
			return hasWildSymbol;
		}
	}
	
    public override string ToString()
    {
        return string.Format("[NormalMatchResult: MatchPayLine={0}, MatchSymbol={1}, MatchCount={2}, PayoutCoins={3}, HasWildSymbol={4}]",
	         MatchPayLine, 
	         MatchSymbol, 
	         MatchCount, 
	         PayoutCoins, 
	         HasWildSymbol);
    }
}
