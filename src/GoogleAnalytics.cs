/// <summary>
/// Reports wins to the analytics service. The game has no analytics account here, so a report is
/// the log line that would be sent.
/// </summary>
public static class GoogleAnalytics
{
	public static void SubmitWinCoins(string userID, string nickName, int stageNumber, string winCoins, string betCoins, string betTotalCoins, EnumStripType stripType)
	{
		LogManager.I(string.Format("[GoogleAnalytics] SubmitWinCoins user={0} nickName={1} stage={2} win={3} bet={4} totalBet={5} strip={6}", userID, nickName, stageNumber, winCoins, betCoins, betTotalCoins, stripType));
	}
}
