/// <summary>
/// Simulator결과를 보여주는 ResultViewer에 대한 Entity.
/// </summary>
public class SimulatorResultViewerEntity
{
    // 스핀 횟수.
    private int totalSpinCount;
    /// <summary>
    /// Raised by one for each CompletedCalculate event the viewer handles, and divides WinCount for
    /// the win-rate label: 3 wins in 12 spins shows 25.00%.
    /// </summary>
    public int TotalSpinCount { get { return totalSpinCount; } set { totalSpinCount = value; } }
    // 당첨 횟수.
    private int winCount;
    /// <summary>
    /// Counts only spins whose TotalWinCoins is above zero; bonus payouts do not raise it.
    /// </summary>
    public int WinCount { get { return winCount; } set { winCount = value; } }
    // 밸런스.
    private int balance;
    public int Balance { get { return balance; } set { balance = value; } }
    private float winProbability;
    public float WinProbability { get { return winProbability; } set { winProbability = value; } }
    // 총 당첨금.
    private long totalWinCoins;
    /// <summary>
    /// Holds base-spin wins plus every bonus payout, since the bonus handlers also call
    /// UpdateTotalWinCoins; this is the numerator of the payout percentage.
    /// </summary>
    public long TotalWinCoins { get { return totalWinCoins; } set { totalWinCoins = value; } }
    // 보너스 게임 횟수.
    private int bonusGameCount;
    public int BonusGameCount { get { return bonusGameCount; } set { bonusGameCount = value; } }
    // 보너스 게임 프리스핀 총 횟수.
    private int freeSpinTotalCount;
    /// <summary>
    /// Each free-spin bonus adds its whole TotalFreeSpinCount, not one.
    /// </summary>
    public int FreeSpinTotalCount { get { return freeSpinTotalCount; } set { freeSpinTotalCount = value; } }
    // 보너스 게임 당첨금액.
    private long totalBonusGameWinCoins;
    public long TotalBonusGameWinCoins { get { return totalBonusGameWinCoins; } set { totalBonusGameWinCoins = value; } }
    private long totalBetCoins;
    /// <summary>
    /// Each spin adds BetCoins times BetLines, so 10 coins on 20 lines adds 200; the payout
    /// percentage divides by this.
    /// </summary>
    public long TotalBetCoins { get { return totalBetCoins; } set { totalBetCoins = value; } }
    private float payout;
    public float Payout { get { return payout; } set { payout = value; } }
}
