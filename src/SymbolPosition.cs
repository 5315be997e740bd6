/// <summary>
/// A place on the reels: X is the reel index and Y the row.
/// </summary>
public class SymbolPosition
{
	public int X;
	public int Y;

	public SymbolPosition(int x, int y)
	{
		X = x;
		Y = y;
	}
}
