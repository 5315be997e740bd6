/*
 * Record pairing a bonus type and an ID with coin and video bonus amounts; ToString formats them
 * for logs.
 */
using UnityEngine;

using SQLite4Unity3d;

public class BonusEntity
{
	public string bonusType { get; set; }
	public int ID { get; set; }
	public int BonusCoins { get; set; }
	public int VideoBonus { get; set; }
	
	public override string ToString ()
	{
		return string.Format ("[BonusEntity: bonusType = {0}, ID={1}, BonusCoins={2}, VideoBonus={3}]", 
			bonusType, ID, BonusCoins, VideoBonus);
	}
}
