/// <summary>
/// The kinds of bonus, stored in BonusEntity.bonusType and sent with every bonus claim.
/// </summary>
public static class BonusType
{
	public const string BonusGame = "BonusGame";
	public const string TimeBonus = "TimeBonus";
	public const string DailyBonus = "DailyBonus";
	public const string FreeBonus = "FreeBonus";
	public const string WatchFreeBonus = "WatchFreeBonus";
	public const string WelcomeBonus = "WelcomeBonus";
	public const string AllInBonus = "AllInBonus";
	public const string PaymentBonus = "PaymentBonus";
	public const string RandomGame = "RandomGame";
	public const string RandomGameGetCoins = "RandomGameGetCoins";
	public const string CharactorTake = "CharactorTake";
}
