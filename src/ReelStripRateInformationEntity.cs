/*
 * Keeps the reel strip rate models for each strip type, together with the running bet total and
 * the model in use. AddDictReelStripRateModel appends models per type. Clear restores each usable
 * model's rate state, zeroes the bet total and picks the NORMAL_ROW model for a user level through
 * GetRateModelByUserLevel, which matches the level against each model's inclusive range.
 */
using System.Collections.Generic;

public class ReelStripRateInformationEntity
{
	private Dictionary<EnumStripType, List<ReelStripRateModel>> dictReelStripRateModel;
	private BettingRatesConditionModel currentRateConditionModel;
	private long accumulateBetCoins = 0;
	private int userLevel = 1;
	private ReelStripRateModel currentReelStripRateModel;
	private bool initialized = false;
	
	public ReelStripRateInformationEntity ()
	{
	}
	
	/// <summary>
	/// Creates the dictionary and the type's list on first use, including when a null list was
	/// stored for that type; a duplicate model is appended again, not merged.
	/// </summary>
	public void AddDictReelStripRateModel(EnumStripType stripType, ReelStripRateModel model)
	{
		if (this.dictReelStripRateModel == null)
		{
			this.dictReelStripRateModel = new Dictionary<EnumStripType, List<ReelStripRateModel>> ();
		}
		
		if (!this.dictReelStripRateModel.ContainsKey(stripType) || this.dictReelStripRateModel[stripType] == null)
		{
			this.dictReelStripRateModel [stripType] = new List<ReelStripRateModel> ();
		}
		
		this.dictReelStripRateModel [stripType].Add(model);
	}
	
	/// <summary>
	/// Does nothing at all while no model has been added or set, not even zeroing the bet total.
	/// The userLevel argument is used only for the lookup, and the UserLevel property is not
	/// changed.
	/// </summary>
	public void Clear(int userLevel)
	{
		if (this.dictReelStripRateModel != null)
		{
			foreach (KeyValuePair<EnumStripType, List<ReelStripRateModel> > pair in this.dictReelStripRateModel) 
			{
				// Strip types the helper rejects keep their current TotalRate and keep count.
				if (StripTypeHelper.IsUsableReelStripRate (pair.Key))
				{
					List<ReelStripRateModel> reelRateModelList = pair.Value;
					for( int i = 0; i < reelRateModelList.Count; i++ )
					{
						ReelStripRateModel model = reelRateModelList[i];
						
						model.TotalRate = model.BasicRate;
						model.CurrentKeepCount = 1;
					}
				}
			}
			
			accumulateBetCoins = 0;
			
			// Without a NORMAL_ROW entry, the current model keeps its old value.
			if( dictReelStripRateModel.ContainsKey(EnumStripType.NORMAL_ROW) )
			{
				currentReelStripRateModel = GetRateModelByUserLevel( EnumStripType.NORMAL_ROW, userLevel );
			}
			
			if (this.currentRateConditionModel != null)
			{
				this.currentRateConditionModel.TotalBetCoinsCondition = this.currentRateConditionModel.BasicBetCoinsCondition;
			}
		}
	}
	
	public long AccumulateBetCoins
	{
		get 
		{
			return accumulateBetCoins;
		}
		
		set
		{
			accumulateBetCoins = value;
		}
	}
	
	public ReelStripRateModel CurrentReelStripRateModel
	{
		get
		{
			return currentReelStripRateModel;
		}
		
		set
		{
			currentReelStripRateModel = value;
		}
	}
	
	public bool Initialized
	{
		get
		{
			return initialized;
		}
		
		set
		{
			initialized = value;
		}
	}
	
	public Dictionary<EnumStripType, List<ReelStripRateModel>> DictReelStripRateModel
	{
		get 
		{
			return dictReelStripRateModel;
		}
		
		set
		{
			dictReelStripRateModel = value;
		}
	}
	
	public BettingRatesConditionModel CurrentRateConditionModel
	{
		get 
		{
			return currentRateConditionModel;
		}
		
		set
		{
			currentRateConditionModel = value;
		}
	}
	
	public int UserLevel
	{
		get 
		{
			return userLevel;
		}
		
		set
		{
			userLevel = value;
		}
	}
	
	/// <summary>
	/// Expects the dictionary to exist. When a type has a single model, that model is returned
	/// whatever its range; otherwise the first model in list order with MinUserLevel &lt;=
	/// userLevel &lt;= MaxUserLevel wins. For example, with ranges 1-10 and 11-50, level 30 gets
	/// the second model.
	/// </summary>
	public ReelStripRateModel GetRateModelByUserLevel( EnumStripType enumStripType, int userLevel )
	{
		ReelStripRateModel result = null;
		
		if( dictReelStripRateModel.ContainsKey(enumStripType) )
		{
			List<ReelStripRateModel> rateModelList = dictReelStripRateModel[enumStripType];
			if( rateModelList.Count == 1 )
			{
				result = rateModelList[0];
			}
			else
			{
				for( int i = 0 ; i < rateModelList.Count; i++ )
				{
					ReelStripRateModel model = rateModelList[i];
					
					if( model.MinUserLevel <= userLevel && model.MaxUserLevel >= userLevel )
					{
						result = model;
						break;
					}
				}
				
				// No range matched (level 60 in the example above), so the first model is used; an
				// empty list or a missing type gives null.
				if( result == null && rateModelList.Count > 0 )
				{
					result = rateModelList[0];
				}
			}
		}
		
		return result;
	}
}
