/// <summary>
/// Spin system kinds: normal, chance, boss and the three bonus rounds.
/// </summary>
public enum EnumSpinSystemType
{
	NORMAL,
	CHANCE,
	BOSS,
	BONUS_GAME,
	FREE_SPIN,
	MULTIPLY_WILD
}
