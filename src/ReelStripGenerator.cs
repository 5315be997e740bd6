using UnityEngine;

using System.Collections;

/// <summary>
/// Builds the reels of a spin from the stage's strip rates and strips.
/// </summary>
public class ReelStripGenerator : ZFSingletonMonoBehaviour<ReelStripGenerator>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	/// <summary>
	/// The strip type comes from the rate roulette, or from the configuration: a forced strip, or
	/// the stage's bonus round. In a multiply-wild round the chosen symbol counts as a wild.
	/// </summary>
	public SlotSpinEntity GenerateSlotSpinEntity(SlotSpinGenerateConfiguration configuration = null)
	{
		SlotController slotController = ZFSingletonMonoBehaviour<SlotController>.instance;
		SlotSpinEntity slotSpinEntity = new SlotSpinEntity();
		slotSpinEntity.SlotCommonConfiguration = slotController.commonConfiguration;
		slotSpinEntity.BetCoins = slotController.CurrentBetCoins;
		slotSpinEntity.BetLines = slotController.commonConfiguration.limitMatchLineNumber;
		slotSpinEntity.ReelStripRateModel = GetReelStripRateModel(slotSpinEntity.BetLines, slotSpinEntity.BetCoins, configuration);
		if (configuration != null && configuration.MultiplyWild)
		{
			slotSpinEntity.MultiplyWildEntity = configuration.MultiplyWildBonusEntity;
		}

		for (int reelIndex = 1; reelIndex <= slotSpinEntity.SlotCommonConfiguration.numberOfReels; reelIndex++)
		{
			ReelSpinEntity reelSpinEntity = GenerateReelSpinEntity(reelIndex, slotSpinEntity.SlotCommonConfiguration, slotSpinEntity.ReelStripRateModel.StripType);
			if (slotSpinEntity.MultiplyWildEntity != null)
			{
				ChangeToWild(reelSpinEntity.CalculateReelStrip, slotSpinEntity.MultiplyWildEntity.SelectMultiplyWildSymbol);
			}
			slotSpinEntity.AddReelSpinEntity(reelSpinEntity);
		}
		return slotSpinEntity;
	}

	private ReelStripRateModel GetReelStripRateModel(int betLines, long betCoins, SlotSpinGenerateConfiguration configuration)
	{
		if (configuration != null)
		{
			if (configuration.ChangeReelStrip)
			{
				return ReelStripRateController.instance.ChangeReelStripType(betLines, betCoins, configuration);
			}
			if (configuration.BonusGame || configuration.FreeSpin || configuration.MultiplyWild)
			{
				EnumStripType stripType = configuration.BonusGame ? EnumStripType.BONUS_GAME : configuration.FreeSpin ? EnumStripType.FREE_SPIN : EnumStripType.MULTIPLY_WILD;
				return new ReelStripRateModel(stripType, 0, 0, 0, 0, 0);
			}
		}
		return ReelStripRateController.instance.JudgementStripType(betLines, betCoins);
	}

	/// <summary>
	/// Stops the reel at a random place on one of its strips. The reel lands on the first container
	/// of the shown strip, whose visible rows begin below its top rows, so the shown strip starts
	/// that many symbols above the result. On a boss strip the boss symbols may turn wild.
	/// </summary>
	public ReelSpinEntity GenerateReelSpinEntity(int reelIndex, SlotCommonConfiguration commonConfiguration, EnumStripType stripType)
	{
		int[] reelStrip = ReelStripDataController.instance.GetReelStrip(stripType, reelIndex).ReelStrip.ToArray();
		int startIndex = RNGController.GetRandomRange(0, reelStrip.Length - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM);
		int topRows = commonConfiguration.reelSymbolsContainerSymbolCount - commonConfiguration.numberOfActiveSymbolsPerReel - 1;

		ReelSpinEntity reelSpinEntity = new ReelSpinEntity();
		reelSpinEntity.ReelIndex = reelIndex;
		reelSpinEntity.TotalReelStrip = reelStrip;
		reelSpinEntity.StartReelStripIndex = startIndex;
		reelSpinEntity.CalculateReelStrip = GetSymbols(reelStrip, startIndex, commonConfiguration.numberOfActiveSymbolsPerReel);
		reelSpinEntity.ShowReelStrip = GetSymbols(reelStrip, startIndex - topRows, commonConfiguration.numberOfShowReelStripSymbolCount);
		reelSpinEntity.ReelSpinningConfiguration = ZFSingletonMonoBehaviour<SlotController>.instance.GetReelSpinningConfiguration(stripType);
		reelSpinEntity.BonusableConfiguration = ZFSingletonMonoBehaviour<SlotController>.instance.bonusableConfiguration;

		if (stripType == EnumStripType.BOSS)
		{
			SetBossWild(reelSpinEntity);
		}
		return reelSpinEntity;
	}

	/// <summary>
	/// The boss wild rate of the reel, for the number of boss symbols it shows, is the percent
	/// chance that they all turn wild.
	/// </summary>
	private void SetBossWild(ReelSpinEntity reelSpinEntity)
	{
		int[] symbols = reelSpinEntity.CalculateReelStrip;
		int matchCount = 0;
		for (int i = 0; i < symbols.Length; i++)
		{
			if (SymbolInformation.instance.IsBossSymbol(symbols[i]))
			{
				matchCount++;
			}
		}

		int wildRate = BossWildRateController.instance.GetBossWildRate(reelSpinEntity.ReelIndex, matchCount);
		if (wildRate > 0 && RNGController.GetRandomRange(1, 100, RNGController.RANDOM_TYPE.UNITY_RANDOM) <= wildRate)
		{
			for (int i = 0; i < symbols.Length; i++)
			{
				if (SymbolInformation.instance.IsBossSymbol(symbols[i]))
				{
					symbols[i] = SymbolInformation.instance.WildSymbolID;
				}
			}
			reelSpinEntity.HideReelStripForBoss = symbols;
		}
	}

	private void ChangeToWild(int[] symbols, int symbolIndex)
	{
		for (int i = 0; i < symbols.Length; i++)
		{
			if (symbols[i] == symbolIndex)
			{
				symbols[i] = SymbolInformation.instance.WildSymbolID;
			}
		}
	}

	/// <summary>
	/// count symbols of the circular strip from startIndex on.
	/// </summary>
	private int[] GetSymbols(int[] reelStrip, int startIndex, int count)
	{
		int[] symbols = new int[count];
		for (int i = 0; i < count; i++)
		{
			symbols[i] = reelStrip[((startIndex + i) % reelStrip.Length + reelStrip.Length) % reelStrip.Length];
		}
		return symbols;
	}
}
