/// <summary>
/// The device names that DeviceUtils reports for each platform.
/// </summary>
public static class DeviceType
{
	public const string WebPlayer = "WebPlayer";
	public const string Android = "Android";
	public const string Amazon = "Amazon";
	public const string iOS = "iOS";
}
