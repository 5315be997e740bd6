/*
 * Groups, for one stage, a rate entity and seven dictionaries of reel strip lists, one per strip
 * kind. All fields are private, and this class declares no constructor or accessors.
 */
using System.Collections.Generic;

public class StageReelStripDataModel {
	private int stageNumber;
	
	private ReelStripRateInformationEntity rateInformationEntity;
	
	/// <summary>
	/// Each of the seven dictionaries maps an int key to a list of ReelStripDataModel entries.
	/// </summary>
	private Dictionary<int, List<ReelStripDataModel>> dicNormalRowReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicNormalHighReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicChanceBlueReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicChanceGreenReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicChanceOrangeReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicBossReelStrip;
	
	private Dictionary<int, List<ReelStripDataModel>> dicBonusReelStrip;
}
