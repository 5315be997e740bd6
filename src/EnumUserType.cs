/// <summary>
/// User types; Facebook is the only member.
/// </summary>
public enum EnumUserType
{
	Facebook
}
