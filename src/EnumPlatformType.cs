/// <summary>
/// Platforms; the int value is queried as platformTypeID, with Android as 1.
/// </summary>
public enum EnumPlatformType
{
	Android = 1,
	IOS = 2,
	Amazon = 3,
	Facebook = 4
}
