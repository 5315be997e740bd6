/// <summary>
/// Symbol types; WILD is the only member.
/// </summary>
public enum EnumSymbolType
{
	WILD
}
