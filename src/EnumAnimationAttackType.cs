/// <summary>
/// Kinds of attack animation: chance, boss, bonus and daily bonus.
/// </summary>
public enum EnumAnimationAttackType
{
	CHANCE,
	BOSS,
	BONUS,
	DAILY_BONUS
}
