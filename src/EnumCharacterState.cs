/// <summary>
/// States of a character: idle, ready to attack, and attacking.
/// </summary>
public enum EnumCharacterState
{
	IDLE,
	ATTACK_READY,
	ATTACK
}
