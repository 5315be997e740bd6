/// <summary>
/// Reports wins to the analytics service.
/// </summary>
public static class GoogleAnalytics
{
	public static void SubmitWinCoins(string userID, string nickName, int stageNumber, string winCoins, string betCoins, string betTotalCoins, EnumStripType stripType)
	{
		// pending #6
	}
}
