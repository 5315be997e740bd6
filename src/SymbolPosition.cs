/// <summary>
/// A place on the reels: X is the reel index and Y the row. Two positions with the same X and Y
/// are equal, so a place is listed once however many lines share it.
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

	public override bool Equals(object obj)
	{
		SymbolPosition position = obj as SymbolPosition;
		return position != null && position.X == X && position.Y == Y;
	}

	public override int GetHashCode()
	{
		return X * 31 + Y;
	}
}
