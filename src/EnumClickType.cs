/// <summary>
/// Click types with two members, ING and END.
/// </summary>
public enum EnumClickType
{
	ING,
	END
}
