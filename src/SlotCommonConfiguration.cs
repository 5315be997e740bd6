using UnityEngine;

[System.Serializable]
public class SlotCommonConfiguration
{
	// Stage steps
	public int stageNumber;										// current stage number

    public EnumBonusGameType bonusGameType;						// type of bonus game in this stage

	public int limitMatchLineNumber = 30;						// max number of lines that can be matched
    public int defaultBetCoins = 1;								// default number of coins that player can bet

	/// <summary>
	/// The comment says Three In A Row uses 3 reels, although the field defaults to 5.
	/// </summary>
	public int numberOfReels = 5;                           	// number of reels in the slot. Since "Three In A Row":: numberOfReels = 3
	public int numberOfActiveSymbolsPerReel = 3;            	// number of active symbols per reel (e.g. 3 in the main game)
	/// <summary>
	/// Equals the active symbols plus one hidden symbol above and one below, so 3 + 2 = 5 by
	/// default.
	/// </summary>
	public int reelSymbolsContainerSymbolCount = 5;            	// total number of symbols per reel (needed for rolling. 
                                                				// Include the two visible off the screen symbols) normally 3 + 2

	public int numberOfShowReelStripSymbolCount = 10;          	// number of symbols to show per reel(see the whole reel)
                                                    			
    /// <summary>
    /// The defaults are 10 for big win and 15 for ultra win; as multiples, ultra win needs the
    /// larger value.
    /// </summary>
    public int multipleBigWinEffect = 10;						// big win effect will show up
    public int multipleUltraWinEffect = 15;						// ultra win effect will show up
}
