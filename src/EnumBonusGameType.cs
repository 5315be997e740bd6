/// <summary>
/// Bonus round kinds; BonusGameController runs FREE_SPIN itself and hands the others to
/// BonusGameView.
/// </summary>
public enum EnumBonusGameType
{
	BONUS_GAME,
	FREE_SPIN,
	MULTIPLY_WILD
}
