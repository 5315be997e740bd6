/*
 * SQLite record of when a gift went to a user object ID; equality compares that ID alone.
 */
using System;

using SQLite4Unity3d;

public class GiftSendHistoryEntity
{
	[PrimaryKey, AutoIncrement ]
	public int ID { get; set; }
	public string UserObjectID { get; set; }
	public DateTime SendDT { get; set; }

	public override string ToString ()
	{
		return string.Format ("[GiftSendHistoryEntity: ID={0}, UserObjectID={1}, SendDT={2}]", ID, UserObjectID, SendDT);
	}

	public override bool Equals (Object obj)
	{
		// A null argument, a different type or a null UserObjectID throws inside, and the catch
		// turns it into false.
		try
		{
			return this.UserObjectID.Equals(((GiftSendHistoryEntity)obj).UserObjectID);
		}
		catch(Exception)
		{
			return false;
		}
	}
}
