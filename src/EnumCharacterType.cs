/// <summary>
/// Character types; the single member keeps the explicit value 2.
/// </summary>
public enum EnumCharacterType
{
	Nara = 2
}
