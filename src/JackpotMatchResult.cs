/// <summary>
/// Read-only record of a jackpot win: the pay line it landed on, the symbol, how many of it matched
/// and the coins paid. The constructor fixes all four values, and ToString formats them for
/// logging, printing the pay line through PayLine's own ToString.
/// </summary>
public class JackpotMatchResult
{
	private PayLine matchPayLine;
	private int matchSymbol;
	private int matchCount;
	private int payoutCoins;

	public JackpotMatchResult( PayLine matchPayLine, int matchSymbol, int matchCount, int payoutCoins )
	{
		this.matchPayLine = matchPayLine;
		this.matchSymbol = matchSymbol;
		this.matchCount = matchCount;
		this.payoutCoins = payoutCoins;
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

    public override string ToString()
    {
        return string.Format("[JackpotMatchResult: matchPayLine={0}, matchSymbol={1}, matchCount={2}, payoutCoins={3}]",
         matchPayLine, 
         matchSymbol, 
         matchCount, 
         payoutCoins);
    }
}
