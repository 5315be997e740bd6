/// <summary>
/// A scatter outcome that gives free spins. Its fields can be read only through ToString.
/// </summary>
public class ScatterMatchResult
{
	private int matchCount;
	private int freeSpinCount;
	
	public ScatterMatchResult (int matchCount, int freeSpinCount)
	{
		this.matchCount = matchCount;
		this.freeSpinCount = freeSpinCount;
	}

    public override string ToString()
    {
        return string.Format("[ScatterMatchResult: matchCount={0}, freeSpinCount={1}]",
            matchCount, freeSpinCount);
    }
}
