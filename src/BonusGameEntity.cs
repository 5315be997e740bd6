/*
 * Data holders for one slot spin. SlotSpinEntity carries the bet, the common configuration, the
 * chosen ReelStripRateModel, an optional MultiplyWildBonusEntity and a list of ReelSpinEntity
 * objects, one per reel. Each ReelSpinEntity holds that reel's strip arrays, start index and
 * per-reel configurations. Beyond plain accessors, the only logic is a debug ToString and two list
 * helpers on SlotSpinEntity that add a reel entry or replace one by its ReelIndex, so values stay
 * exactly as callers set them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Multiplier wild 보너스에 대한 데이터를 담아두기 위한 entity 클래스입니다.
/// </summary>
public class MultiplyWildBonusEntity
{
    private int multiplyWildReelIndex;
    private int multiplyWildValue;
    
    // 멀티플라이어 값에 심볼에 대해서 심어줄 값입니다.
    private int selectMultiplyWildSymbol = -1;

    public int MultiplyWildReelIndex
    {
        get
        {
            return multiplyWildReelIndex;
        }

        set
        {
            multiplyWildReelIndex = value;
        }
    }

    public int MultiplyWildValue
    {
        get
        {
            return multiplyWildValue;
        }

        set
        {
            multiplyWildValue = value;
        }
    }

    /// <summary>
    /// Starts at -1 until a caller assigns a symbol, so -1 means none has been chosen; the reel
    /// index and value fields start at 0.
    /// </summary>
    public int SelectMultiplyWildSymbol
    {
        get
        {
            return selectMultiplyWildSymbol;
        }

        set
        {
            selectMultiplyWildSymbol = value;
        }
    }
}

/// <summary>
/// The RAF(Reel Strip App Framework) 슬롯에 대한 총 핵심 모델이며,
/// 기계적으로 돌아가는 릴에 대한 정보를 담아둔다.
/// </summary>
public class ReelSpinEntity
{
    private int reelIndex;
    // reel strip을 빙그르르 돌리기 위한 값입니다.
    private int[] totalReelStrip;
    private int[] calculateReelStrip;

    // 룰렛에 돌아간 결과로 실제 넘어오는 값
    private int[] showReelStrip;
    
    // 보스 와일드를 출력해야 할 경우 넘어오는 실제 결과 값.
    private int[] hideReelStripForBoss;


    private int startReelStripIndex;
    private ReelSpinningConfiguration reelSpinningConfiguration;
    private BonusableEffectConfiguration bonusableConfiguration;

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
    /// <summary>
    /// The strip arrays are stored and returned by reference, so changing an element through the
    /// getter changes this entity's own array.
    /// </summary>
    public int[] TotalReelStrip
    {
        get
        {
            return totalReelStrip;
        }

        set
        {
            totalReelStrip = value;
        }
    }

    public int[] CalculateReelStrip
    {
        get
        {
            return calculateReelStrip;
        }

        set
        {
            calculateReelStrip = value;
        }
    }

    public int[] ShowReelStrip
    {
        get
        {
            return showReelStrip;
        }

        set
        {
            showReelStrip = value;
        }
    }

    public int[] HideReelStripForBoss
    {
        get
        {
            return hideReelStripForBoss;
        }

        set
        {
            hideReelStripForBoss = value;
        }
    }

    public int StartReelStripIndex
    {
        get
        {
            return startReelStripIndex;
        }

        set
        {
            startReelStripIndex = value;
        }
    }

    public ReelSpinningConfiguration ReelSpinningConfiguration
    {
        get
        {
            return reelSpinningConfiguration;
        }

        set
        {
            reelSpinningConfiguration = value;
        }
    }

    public BonusableEffectConfiguration BonusableConfiguration
    {
        get
        {
            return bonusableConfiguration;
        }

        set
        {
            bonusableConfiguration = value;
        }
    }

    /// <summary>
    /// Builds a multi-line debug dump. totalReelStrip, calculateReelStrip and showReelStrip are
    /// read without null checks, so all three must be set; the boss strip line is written only when
    /// that array exists.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("ReelSpinEntity reelIndex=[").Append(reelIndex).Append("]").AppendLine();
        builder.Append("Total Reel Strip=[");
        for (int i = 0; i < totalReelStrip.Length; i++)
        {
            builder.Append(totalReelStrip[i]);
            // Separators go between elements, and the closing bracket and newline come only after
            // the last one, so {3, 7} prints as "Total Reel Strip=[3, 7]". An empty array leaves
            // the line open after "[" and the next label continues on it.
            if (totalReelStrip.Length - 1 > i) { builder.Append(", "); }
            else { builder.Append("]").AppendLine(); }
        }
        builder.Append("Calculate Reel Strip=[");
        for (int i = 0; i < calculateReelStrip.Length; i++)
        {
            builder.Append(calculateReelStrip[i]);
            if (calculateReelStrip.Length - 1 > i) { builder.Append(", "); }
            else { builder.Append("]").AppendLine(); }
        }

        builder.Append("Show Reel Strip=[");
        for (int i = 0; i < showReelStrip.Length; i++)
        {
            builder.Append(showReelStrip[i]);
            if (showReelStrip.Length - 1 > i) { builder.Append(", "); }
            else { builder.Append("]").AppendLine(); }
        }

        if (hideReelStripForBoss != null)
        {
            builder.Append("Hide Reel Strip For Boss=[");
            for (int i = 0; i < hideReelStripForBoss.Length; i++)
            {
                builder.Append(hideReelStripForBoss[i]);
                if (hideReelStripForBoss.Length - 1 > i) { builder.Append(", "); }
                else { builder.Append("]").AppendLine(); }
            }
        }

        builder.Append("Start Reel Strip Index=[").Append(startReelStripIndex).Append("]").AppendLine();
        // The configurations are appended through their own ToString; StringBuilder.Append writes
        // nothing for a null object, leaving empty brackets.
        builder.Append("Reel Spinning Configuration=[").Append(reelSpinningConfiguration).Append("]").AppendLine();
        builder.Append("Bonusable Configuation=[").Append(bonusableConfiguration).Append("]").AppendLine();
        return builder.ToString();
    }


}

/// <summary>
/// The prepare result entity to use RAF(Reel Strip App Framework).<br/>
/// push the result into reel spin model when spin request result comes.<br/>
/// </summary>
public class SlotSpinEntity
{
    private int betCoins;
    private int betLines;
    private SlotCommonConfiguration slotCommonConfiguration;
    private ReelStripRateModel reelStripRateModel; // 잭팟, 영감 심볼인지 normal인가에 대한 정보를 담는 모델
    private MultiplyWildBonusEntity multiplyWildEntity; // multiply wild가 발동되었을때 슬롯 자체에서 이벤트를 처리해주기 위한 엔티티입니다.
    /// <summary>
    /// Created empty so AddReelSpinEntity works on a fresh entity; the setter can still replace it
    /// with any list, including null.
    /// </summary>
    private List<ReelSpinEntity> reelSpinEntities = new List<ReelSpinEntity>(); // 모든 reel에 대한 정보를 담은 모델

    public int BetCoins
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

    public int BetLines
    {
        get
        {
            return betLines;
        }

        set
        {
            betLines = value;
        }
    }

    public SlotCommonConfiguration SlotCommonConfiguration
    {
        get
        {
            return slotCommonConfiguration;
        }

        set
        {
            slotCommonConfiguration = value;
        }
    }

    public ReelStripRateModel ReelStripRateModel
    {
        get
        {
            return reelStripRateModel;
        }

        set
        {
            reelStripRateModel = value;
        }
    }

    public List<ReelSpinEntity> ReelSpinEntities
    {
        get
        {
            return reelSpinEntities;
        }

        set
        {
            reelSpinEntities = value;
        }
    }

    /// <summary>
    /// Scans the whole list and overwrites every entry whose ReelIndex matches, keeping list length
    /// and order. When no entry matches, nothing is added, so the reel must first be put in with
    /// AddReelSpinEntity. The new entity's own ReelIndex is not checked against the argument.
    /// </summary>
    public void SetReelSpinEntity(int reelIndex, ReelSpinEntity entity)
    {
        for (int i = 0; i < reelSpinEntities.Count; i++)
        {
            if (reelSpinEntities[i].ReelIndex == reelIndex)
            {
                reelSpinEntities[i] = entity;
            }
        }
    }
    public void AddReelSpinEntity(ReelSpinEntity entity)
    {
        // Contains falls back to reference equality because ReelSpinEntity overrides only
        // ToString. Only the same instance is skipped; a second object with the same ReelIndex is
        // still added.
        if(!reelSpinEntities.Contains(entity))
            reelSpinEntities.Add(entity);
    }

    public MultiplyWildBonusEntity MultiplyWildEntity
    {
        get
        {
            return multiplyWildEntity;
        }

        set
        {
            multiplyWildEntity = value;
        }
    }
}
