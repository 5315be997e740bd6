/// <summary>
/// Names one pay line by number and holds its reel positions, one value per reel, as PayLineDefine
/// builds them. The array is stored and returned by reference, not copied, and ToString lists each
/// entry followed by a comma and a space.
/// </summary>
public class PayLine
{
    private int lineNumber;
    private int[] reelPositions;

    public PayLine(int lineNumber, int[] positions)
    {
        this.lineNumber = lineNumber;
        this.reelPositions = positions;
    }

    public int LineNumber
    {
        get
        {
            return lineNumber;
        }
    }

    public int[] ReelPositions
    {
        get
        {
            return reelPositions;
        }
    }

	public override string ToString ()
	{
        string result = string.Empty;

	    for(int i = 0; i < this.reelPositions.Length; i++)
	    {
            result += this.reelPositions[i] + ", ";
	    }

        return string.Format("[PayLine: lineNumber={0}, reelPositions={1}]", lineNumber, result);
	}


}
