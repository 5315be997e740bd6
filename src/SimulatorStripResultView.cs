using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스핀 결과를 표현하는 View의 구현.
/// </summary>
public class SimulatorStripResultView : MonoBehaviour
{
    // Stirp 종류.
    public EnumStripType enumStripType;
    // 총 획득 코인을 보여주는 Text.
    public Text totalWinCoinsText;
    // 스트립 사용 횟수를 보여주는 Text.
    public Text stripUseCountText;

    // Entity.
    private SimulatorStripResultEntity entity;

    /// <summary>
    /// 초기화.
    /// </summary>
    public void Initialize()
    {
        // Creating a new entity resets the use count and win coins to zero, and the labels show
        // them. SetResult must not be called before this, or it will fail on a null entity.
        entity = new SimulatorStripResultEntity();
        SetView();
    }

    /// <summary>
    /// 결과 세팅.
    /// </summary>
    /// <param name="winCoins">윈 코인.</param>
    public void SetResult(long winCoins)
    {
        // 스트립 사용 횟수.
        entity.UseCount++;
        // 총 획득 코인.
        entity.TotalWinCoins += winCoins;

        // Both labels are rewritten from the entity each time, so they always show the running
        // totals.
        SetView();
    }

    /// <summary>
    /// View Update.
    /// </summary>
    private void SetView()
    {
        if (totalWinCoinsText != null)
        {
            totalWinCoinsText.text = entity.TotalWinCoins.ToString("N0");
        }

        if (stripUseCountText != null)
        {
            stripUseCountText.text = entity.UseCount.ToString("N0");
        }
    }
}
