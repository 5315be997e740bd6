/*
 * SQLite key-value row with an auto-incremented ID and a unique Key.
 */
using SQLite4Unity3d;

public class ConfigEntity
{
	[PrimaryKey, AutoIncrement ]
	public int ID { get; set; }
	[Unique]
	public string Key { get; set; }
	public string Value { get; set; }
	public string Description { get; set; }
}
