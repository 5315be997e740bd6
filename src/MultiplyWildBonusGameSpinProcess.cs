using UnityEngine;
using DG.Tweening;

/// <summary>
/// Spin behaviour for the multiplying-wild bonus round; reels listed in effectReelIndices spin
/// longer with a chase effect before stopping.
/// </summary>
public class MultiplyWildBonusGameSpinProcess : AbstractSpinProcess
{
    public MultiplyWildBonusGameSpinProcess()
    {
    }

    public override void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
    {
        Initialize(reelController, slotSpinEntity, reelSpinEntity);

        // Set total spinning count.
        if (reelIndex != 1)
        {
            // Reel index 1 skips this setup, so its count and spinning state are left as
            // Initialize set them.
            totalSpinCount = 1;

            // Set spinning state.
            keepGoingSpinning = true;
        }

        reelController.ActiveReelSymbolsContainerList[0].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType).OnStart(() =>
        {
            this.reelController.CallOnReelSpinBegin();
        }).OnComplete(() =>
        {
            SpinProcess(this.reelController.ActiveReelSymbolsContainerList[0], this.reelController.ActiveReelSymbolsContainerList[1]);
        });
        reelController.ActiveReelSymbolsContainerList[1].transform.DOLocalMoveY(this.movingDistance, this.speed, false).SetDelay(this.reelStartInterval).SetRelative(true).SetEase(spinningConf.spinningType);
    }

    protected override void SpinProcess(GameObject removeSymbolsContainer, GameObject keepGoingSymbolsContainer)
    {
        // Decrese total spinning count if state is stopping.
        if (!keepGoingSpinning)
        {
            // The count only falls once StopSpinReel has cleared keepGoingSpinning, so a reel
            // spins without limit until told to stop.
            DecrementTotalSpinCount();
        }

        // Handle interrupted situation.
        if (interrupt && !interrupting && stopSymbolContainerObject != null && stopSymbolContainerObject == removeSymbolsContainer)
        {
            // Zeroing the count here makes the reel stop on this pass, and resetting the strip
            // index makes the next container start from the strip's first symbol.
            interrupting = true;
            currentStripIndex = 0;
            SetTotalCount(0);
        }

        GameObject newSymbolsContainer = null;

        // If create count less than limited symbol count, then create it.
        if (limitedSymbolContainerCount != createdSymbolContainerCount)
        {
            // Destroy old symbol container and create new one.
            reelController.RecallSymbolContainerObject(removeSymbolsContainer);
            newSymbolsContainer = reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);

            // Advances by one container's worth of symbols and wraps, e.g. strip length 20, 3
            // symbols per container: index 18 becomes 21 and wraps to 1.
            currentStripIndex += SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount;
            if (currentStripIndex > (reelSpinEntity.ShowReelStrip.Length - 1))
            {
                currentStripIndex = currentStripIndex % reelSpinEntity.ShowReelStrip.Length;
            }

            // Save first reel symbol container reference to stop spinning it.
            if (createdSymbolContainerCount == 0)
            {
                // The first container spawned is the one the reel must land on, so stopping waits
                // until this object comes round again.
                stopSymbolContainerObject = newSymbolsContainer;
            }

            createdSymbolContainerCount++;
        }
        // If created count grater or equals limited count, then change symbol container object and continue.
        else
        {
            reelController.ResetPositionSymbolsContainer(removeSymbolsContainer);
            newSymbolsContainer = removeSymbolsContainer;
        }

        // Both conditions are needed: the count must run out and the landing container must be the
        // one entering.
        if (GetTotalSpinCount() <= 0 && stopSymbolContainerObject == newSymbolsContainer)
        {
            // Move up another symbol container.
            keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(() =>
            {
                // If create count less than limited symbol count, then create it.
                if (limitedSymbolContainerCount != createdSymbolContainerCount)
                {
                    reelController.RecallSymbolContainerObject(keepGoingSymbolsContainer);
                    reelController.SpawnReelSymbolsContainer(0, reelSpinEntity.ShowReelStrip, currentStripIndex, true);
                }
                // If created count grater or equals limited count, then change symbol container object and continue.
                else
                {
                    reelController.ResetPositionSymbolsContainer(keepGoingSymbolsContainer);
                }
            });

            newSymbolsContainer.transform.DOLocalMoveY(movingDistance, reelSpinEntity.ReelSpinningConfiguration.stoppingTime, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.stoppingType).OnComplete(() =>
            {
                // This tween's completion ends the spin; the partner tween above only tidies the
                // container that leaves view.
                StopSpinProcess(newSymbolsContainer);
            });

            ShowReelStopEffect(newSymbolsContainer);
        }
        else
        {
            // Move up another symbol container.
            keepGoingSymbolsContainer.transform.DOLocalMoveY(movingDistance, speed, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType).OnComplete(() =>
            {
                SpinProcess(keepGoingSymbolsContainer, newSymbolsContainer);
            });
            newSymbolsContainer.transform.DOLocalMoveY(movingDistance, speed, false).SetRelative(true).SetEase(reelSpinEntity.ReelSpinningConfiguration.spinningType);

        }
    }

    public override void CheckStopBeforeReel(int reelIndex) { }

    public override void StopSpinReel()
    {
        if (LogManager.EnableDebugLog)
            LogManager.D(this, "StopSpinReel() For Mulltiply Wild Spin. , Reel index : " + reelIndex);

        // If not stopped and keep going spinning, then set count to stop later.
        if (!stopped && keepGoingSpinning)
        {
            // Reels marked for the effect get extra spins instead of the normal stop interval.
            if (MultiplyWildBonusGameSpinSystemController.effectReelIndices.Contains(reelIndex))
            {
                BonusableEffectConfiguration bonusableConf = reelSpinEntity.BonusableConfiguration;
                // Speed is replaced before dividing, so later moves on this reel also use the
                // bonus speed.
                speed = bonusableConf.speed;
                // Extra moves equal bonus spin time over bonus speed, e.g. 2.0 over 0.1 gives 20,
                // added to whatever count remains.
                SetTotalCount((int)(bonusableConf.spinTime / speed) + GetTotalSpinCount());

                // Show Reel chasing effects.
                if (reelController.highReelChasingView != null)
                {
                    // EnumStripType.NONE is passed rather than the current strip type.
                    reelController.highReelChasingView.Show(reelIndex, EnumStripType.NONE);
                }

                // State will be stopping.
                keepGoingSpinning = false;
            }
            else
            {
                // Initialize total spinning count.
                SetTotalCount((int)(reelSpinEntity.ReelSpinningConfiguration.stopTimeIntervalPerReel / speed));

                if (LogManager.EnableDebugLog)
                    LogManager.D(this, "Get Total Spin Count : " + GetTotalSpinCount() + " , Reel index : " + reelIndex);

                // State will be stopping.
                keepGoingSpinning = false;
            }
        }
    }
}
