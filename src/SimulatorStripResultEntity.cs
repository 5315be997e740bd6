/// <summary>
/// Simulator 결과 Strip View에 대한 Entity.
/// </summary>
public class SimulatorStripResultEntity
{
    // 스트립 사용 횟수.
    private int useCount;
    /// <summary>
    /// Incremented once per spin that used this strip type.
    /// </summary>
    public int UseCount { get { return useCount; } set { useCount = value; } }

    // 총 획득 코인.
    private long totalWinCoins;
    public long TotalWinCoins { get { return totalWinCoins; } set { totalWinCoins = value; } }
}
