using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Works out the result of a spin: the matched lines, the bonus match and the coins won.
/// </summary>
public class SlotSpinCalculator : ZFSingletonMonoBehaviour<SlotSpinCalculator>
{
	public static event Action<SlotSpinResultEntity> CompletedCalculate;

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator CoroutineCalculate(SlotSpinEntity slotSpinEntity)
	{
		SlotSpinResultEntity slotSpinResultEntity = Calculate(slotSpinEntity);
		if (CompletedCalculate != null)
		{
			CompletedCalculate(slotSpinResultEntity);
		}
		yield break;
	}

	/// <summary>
	/// Every pay line up to the stage's line count is read left to right; a wild stands for any
	/// line symbol. Bonus symbols anywhere on the reels match when there are matchSymbolCount of
	/// them.
	/// </summary>
	public SlotSpinResultEntity Calculate(SlotSpinEntity slotSpinEntity)
	{
		CalculateSlotSpinEntity calculateEntity = GetCalculateSlotSpinEntity(slotSpinEntity);
		SlotSpinResultEntity slotSpinResultEntity = new SlotSpinResultEntity();
		slotSpinResultEntity.BetCoins = slotSpinEntity.BetCoins;
		slotSpinResultEntity.BetLines = slotSpinEntity.BetLines;
		slotSpinResultEntity.ReelStripRateModel = slotSpinEntity.ReelStripRateModel;

		for (int lineNumber = 1; lineNumber <= calculateEntity.LimitLinesNumber; lineNumber++)
		{
			PayLine payLine = PayLineDefine.GetPayLine(lineNumber);
			if (payLine != null)
			{
				MatchPayLine(calculateEntity, payLine, slotSpinEntity.MultiplyWildEntity, slotSpinResultEntity);
			}
		}

		List<SymbolPosition> bonusSymbolPositionList = new List<SymbolPosition>();
		for (int x = 0; x < calculateEntity.NumberOfReels; x++)
		{
			for (int y = 0; y < calculateEntity.NumberOfActiveSymbolsPerReel; y++)
			{
				if (SymbolInformation.instance.IsBonusSymbol(GetSymbol(calculateEntity, x, y)))
				{
					bonusSymbolPositionList.Add(new SymbolPosition(x, y));
				}
			}
		}
		if (bonusSymbolPositionList.Count >= ZFSingletonMonoBehaviour<SlotController>.instance.bonusableConfiguration.matchSymbolCount)
		{
			slotSpinResultEntity.BonusMatch = new BonusMatchResult(bonusSymbolPositionList.Count, bonusSymbolPositionList);
		}
		return slotSpinResultEntity;
	}

	/// <summary>
	/// The reels in their order, each with the rows its result shows.
	/// </summary>
	private CalculateSlotSpinEntity GetCalculateSlotSpinEntity(SlotSpinEntity slotSpinEntity)
	{
		SlotCommonConfiguration commonConfiguration = slotSpinEntity.SlotCommonConfiguration;
		CalculateSlotSpinEntity calculateEntity = new CalculateSlotSpinEntity();
		calculateEntity.BetCoins = slotSpinEntity.BetCoins;
		calculateEntity.NumberOfReels = commonConfiguration.numberOfReels;
		calculateEntity.NumberOfActiveSymbolsPerReel = commonConfiguration.numberOfActiveSymbolsPerReel;
		calculateEntity.LimitLinesNumber = commonConfiguration.limitMatchLineNumber;

		for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++)
		{
			CalculateReelEntity reelEntity = new CalculateReelEntity();
			reelEntity.ReelIndex = i;
			reelEntity.ReelStrip = slotSpinEntity.ReelSpinEntities[i].CalculateReelStrip;
			reelEntity.StartReelIndex = 0;
			reelEntity.NumberOfActiveSymbolsPerReel = commonConfiguration.numberOfActiveSymbolsPerReel;
			calculateEntity.AddReelList(reelEntity);
		}
		return calculateEntity;
	}

	private int GetSymbol(CalculateSlotSpinEntity calculateEntity, int x, int y)
	{
		CalculateReelEntity reelEntity = calculateEntity.ReelList[x];
		return reelEntity.ReelStrip[reelEntity.StartReelIndex + y];
	}

	/// <summary>
	/// The line symbol is the first one that is not wild; the match runs while symbols are that
	/// symbol or wild. It pays the symbol's payout for the count times the bet, multiplied when
	/// the multiply-wild reel shows a wild within the match.
	/// </summary>
	private void MatchPayLine(CalculateSlotSpinEntity calculateEntity, PayLine payLine, MultiplyWildBonusEntity multiplyWildEntity, SlotSpinResultEntity slotSpinResultEntity)
	{
		SymbolInformation symbolInformation = SymbolInformation.instance;
		int matchSymbol = GetSymbol(calculateEntity, 0, payLine.ReelPositions[0] - 1);
		int matchCount = 0;
		bool hasWildSymbol = false;

		for (int x = 0; x < calculateEntity.NumberOfReels; x++)
		{
			int symbol = GetSymbol(calculateEntity, x, payLine.ReelPositions[x] - 1);
			if (symbolInformation.IsWildSymbol(symbol))
			{
				hasWildSymbol = true;
			}
			else if (symbolInformation.IsWildSymbol(matchSymbol))
			{
				matchSymbol = symbol;
			}
			else if (symbol != matchSymbol)
			{
				break;
			}
			matchCount++;
		}

		int payout = PayoutDataController.instance.GetPayoutCoins(matchSymbol, matchCount);
		if (payout <= 0)
		{
			return;
		}

		if (multiplyWildEntity != null && matchCount >= multiplyWildEntity.MultiplyWildReelIndex &&
			symbolInformation.IsWildSymbol(GetSymbol(calculateEntity, multiplyWildEntity.MultiplyWildReelIndex - 1, payLine.ReelPositions[multiplyWildEntity.MultiplyWildReelIndex - 1] - 1)))
		{
			payout *= multiplyWildEntity.MultiplyWildValue;
		}

		slotSpinResultEntity.AddNormalMatchResult(new NormalMatchLineResult(payLine, matchSymbol, matchCount, payout * (int)calculateEntity.BetCoins, hasWildSymbol));
		for (int x = 0; x < matchCount; x++)
		{
			slotSpinResultEntity.AddAllNormalMatchSymbolList(new SymbolPosition(x, payLine.ReelPositions[x] - 1));
		}
	}
}
