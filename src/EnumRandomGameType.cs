/// <summary>
/// Random game types, used as keys of CommonService's free coins and level-up bonus tables.
/// </summary>
public enum EnumRandomGameType
{
	NONE = 0,
	COINS = 1,
	CHANCE = 2,
	NORMAL_HIGH = 3,
	BOSS_TIME = 4
}
