using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Winning payout(winning lines)들을 계산할때
/// 사용하는 Entity의 대한 집합입니다.
/// </summary>
public class CalculateSlotSpinEntity
{
    /// <summary>
    /// Spin-wide input for payline calculation. It defaults to 5 reels of 3 visible symbols, with
    /// at most 99 lines evaluated.
    /// </summary>
    private long betCoins;
    private List<CalculateReelEntity> reelList = new List<CalculateReelEntity>();
    // 동시에 출력 할 수 있는 Reel의 개수
    private int numberOfReels = 5;
    // 동시에 출력 할 수 있는 reel의 symbol 개수
    private int numberOfActiveSymbolsPerReel = 3;
    // 연산 횟수 라인에 대한 define값임 (payline모델에서 복잡하게 연산될 수 있는 값을 최대한 낮추기 위한 default값)
    private int limitLinesNumber = 99;

    public List<CalculateReelEntity> ReelList
    {
        get
        {
            return reelList;
        }

        set
        {
            reelList = value;
        }
    }

    public int NumberOfReels
    {
        get
        {
            return numberOfReels;
        }

        set
        {
            numberOfReels = value;
        }
    }

    public int NumberOfActiveSymbolsPerReel
    {
        get
        {
            return numberOfActiveSymbolsPerReel;
        }

        set
        {
            numberOfActiveSymbolsPerReel = value;
        }
    }

    /// <summary>
    /// Appends without checking for duplicates or reel order.
    /// </summary>
    public void AddReelList(CalculateReelEntity entity)
    {
        reelList.Add(entity);
    }

    public int LimitLinesNumber
    {
        get
        {
            return limitLinesNumber;
        }

        set
        {
            limitLinesNumber = value;
        }
    }

    public long BetCoins
    {
        get
        {
            return betCoins;
        }

        set
        {
            betCoins = value;
        }
    }
}

/// <summary>
/// One reel's strip and its visible window. The window starts at StartReelIndex and spans
/// NumberOfActiveSymbolsPerReel symbols.
/// </summary>
public class CalculateReelEntity
{
    // reel의 index값 left(0) to right(size - 1)
    private int reelIndex;
    // reel에 존재하는 symbols ID set
    private int[] reelStrip;
    // reel의 출력되는 reel boundary에서의 시작 index값
    private int startReelIndex;
    // 출력할 reel에 대한 symbol 수
    private int numberOfActiveSymbolsPerReel;

    public int ReelIndex
    {
        get
        {
            return reelIndex;
        }

        set
        {
            reelIndex = value;
        }
    }

    public int[] ReelStrip
    {
        get
        {
            return reelStrip;
        }

        set
        {
            reelStrip = value;
        }
    }

    public int StartReelIndex
    {
        get
        {
            return startReelIndex;
        }

        set
        {
            startReelIndex = value;
        }
    }

    public int NumberOfActiveSymbolsPerReel
    {
        get
        {
            return numberOfActiveSymbolsPerReel;
        }

        set
        {
            numberOfActiveSymbolsPerReel = value;
        }
    }

}
