using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starts the stage's bonus round from a spin's bonus match: the pick bonus game, the free spins or the
/// multiply wild round. A paid retry starts it with no spin result, so the symbol effect is skipped.
/// </summary>
public class BonusGameController : ZFSingletonMonoBehaviour<BonusGameController>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator StartBonusGame(SlotSpinResultEntity slotSpinResult, Dictionary<int, List<GameObject>> dictActiveSymbols)
	{
		SlotController slotController = ZFSingletonMonoBehaviour<SlotController>.instance;
		BonusMatchResult bonusMatchResult = slotSpinResult != null ? slotSpinResult.BonusMatch : null;
		EnumBonusGameType bonusGameType = slotController.commonConfiguration.bonusGameType;

		LogManager.D(this, "Start Bonus Game : " + bonusGameType);

		if (bonusGameType == EnumBonusGameType.FREE_SPIN)
		{
			yield return StartCoroutine(ZFSingletonMonoBehaviour<SymbolsEffectController>.instance.ShowBonusSymbolEffectForFreeSpin(bonusMatchResult, dictActiveSymbols));

			int stageNumber = slotController.commonConfiguration.stageNumber;
			bool freeSpinning = UserController.instance.GetFreeSpinEntity(stageNumber) != null;
			BonusGameScoreModel freeSpinScore = FreeSpinSystemController.instance.GetFreeSpinInformation(slotController.SlotSpinEntity.ReelStripRateModel.StripType);
			UserController.instance.AddFreeSpinEntity(stageNumber, new FreeSpinEntity(stageNumber, freeSpinScore.Score));

			// Spins won during the free spins are added to the round, which goes on.
			if (freeSpinning)
			{
				yield return StartCoroutine(slotController.CheckPopupOnSpinEnded());
				yield break;
			}

			FreeSpinSystemController.instance.Clear();
			TotalWinView.instance.Show();
			yield return StartCoroutine(FreeSpinSystemView.instance.ShowFreeSpinTitle());

			// The first free spin turns auto spin on, so the round spins by itself from READY.
			ZFSingletonMonoBehaviour<StageButtonView>.instance.InitializeButtons(EnumStripType.FREE_SPIN);
			slotController.SetSlotState(SlotState.READY);
		}
		else
		{
			yield return StartCoroutine(ZFSingletonMonoBehaviour<SymbolsEffectController>.instance.ShowBonusSymbolEffect(bonusMatchResult, dictActiveSymbols));
			yield return StartCoroutine(ZFSingletonMonoBehaviour<BonusGameView>.instance.StartBonusGame(bonusGameType));
		}
	}
}
