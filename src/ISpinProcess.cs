using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// How one reel spins and stops; ReelController runs its reel through it.
/// </summary>
public interface ISpinProcess
{
	void SpinReel(ReelController reelController, SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity);

	void CheckStopBeforeReel(int reelIndex);

	void BonusableReelEffect(int reelIndex);

	void SpinInterrupt();

	List<GameObject> GetActiveSymbols();

	bool IsStopped();

	void StopSpinReel();
}
