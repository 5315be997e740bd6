/// <summary>
/// The kinds of one-shot offer stored in PaymentTypeEntity.oneShotPayType.
/// </summary>
public static class OneShotPayType
{
	public const string BONUS_GAME_NOTHING = "BONUS_GAME_NOTHING";
	public const string BONUS_GAME_UNDER_BIG_WIN = "BONUS_GAME_UNDER_BIG_WIN";
}
