/*
 * SQLite row keyed by ID that pairs a coin amount with a level, printable through ToString.
 */
using SQLite4Unity3d;

public class BetCoinsEntity
{
	[PrimaryKey]
	public int ID { get; set; }
	public int Coins { get; set; }
	public int Level { get; set; }

	public override string ToString ()
	{
		return string.Format ("[BetCoinsEntity: ID={0}, Coins={1}, Level={2}]", ID, Coins, Level);
	}

}
