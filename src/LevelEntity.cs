/*
 * SQLite row per level ID holding two experience values, a bet value and a level bonus, all stored
 * as long.
 */
using UnityEngine;

using SQLite4Unity3d;

public class LevelEntity 
{
	[PrimaryKey]
	public int ID { get; set; }
	public long EXP { get; set; }
	public long EXP_Interval { get; set; }
	public long Bet { get; set; }
	public long LevelBonus { get; set; }

	public override string ToString ()
	{
		return string.Format ("[LevelEntity: ID={0}, EXP={1}, EXP_Interval={2}, Bet={3}, LevelBonus={4}]", 
			ID, EXP, EXP_Interval, Bet, LevelBonus );
	}
}
