/*
 * Picks which spin process drives a reel for each spin. Initialize makes sure every handler exists
 * as a component on this GameObject, reusing one that is already attached. GetSpinProcess then
 * maps the current strip type to one of those cached handlers. The free-spin and multiply-wild
 * handlers are only set up when the configured stage number is 2 or 3 respectively.
 */
using UnityEngine;

public class SpinProcessController : MonoBehaviour 
{
	private NormalSpinProcess						normalSpinProcess;
	
	private ChanceSpinProcess						chanceSpinProcess;
	
	private BossTitleSpinProcess					bossTitleSpinProcess;
	
	private BossSpinProcess							bossSpinProcess;
	
	private FreeSpinProcess							freeSpinProcess;

	private MultiplyWildBonusGameSpinProcess		multiplyWildBonusGameSpinProcess;
	
	public SpinProcessController()
	{
	}
	
	public void Start ()
	{
		// Initialize reads SlotController.instance.commonConfiguration, so that singleton must be
		// ready before this Start runs.
		Initialize();
	}
	
	public void Initialize()
	{
		// Setup NormalSpinProcess
		normalSpinProcess = GetComponent<NormalSpinProcess>();
		// The lookup-then-add pattern means a second call to Initialize finds the existing
		// component instead of adding another copy.
		if (normalSpinProcess == null)
		{
			normalSpinProcess = gameObject.AddComponent<NormalSpinProcess>();
		}
		
		// Setup chance spin process
		chanceSpinProcess = GetComponent<ChanceSpinProcess>();
		if (chanceSpinProcess == null)
		{
			chanceSpinProcess = gameObject.AddComponent<ChanceSpinProcess>();
		}
		
		// Setup BossTitleSpinProcess
		bossTitleSpinProcess = GetComponent<BossTitleSpinProcess>();
		if (bossTitleSpinProcess == null)
		{
			bossTitleSpinProcess = gameObject.AddComponent<BossTitleSpinProcess>();
		}
		
		// Setup BossSpinProcess
		bossSpinProcess = GetComponent<BossSpinProcess>();
		if (bossSpinProcess == null)
		{
			bossSpinProcess = gameObject.AddComponent<BossSpinProcess>();
		}

		// Stage 2 sets up only the free-spin handler and stage 3 only the multiply-wild one; on
		// other stages both fields stay unassigned.
		if (SlotController.instance.commonConfiguration.stageNumber == 2)
		{

			// Setup free spin process
			freeSpinProcess = GetComponent<FreeSpinProcess>();
			if (freeSpinProcess == null)
			{
				freeSpinProcess = gameObject.AddComponent<FreeSpinProcess>();
			}

		}

		else if (SlotController.instance.commonConfiguration.stageNumber == 3)
		{

			// Setup multiply wild bonus game spin process
			multiplyWildBonusGameSpinProcess = GetComponent<MultiplyWildBonusGameSpinProcess>();
			if (multiplyWildBonusGameSpinProcess == null)
			{
				multiplyWildBonusGameSpinProcess = gameObject.AddComponent<MultiplyWildBonusGameSpinProcess>();
			}
		}
	}
	
	public ISpinProcess GetSpinProcess(SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
	{
		// All three chance colours share one handler. Any strip type not listed here, such as
		// BONUS_GAME, falls through to the normal process.
		switch (slotSpinEntity.ReelStripRateModel.StripType)
		{
			case EnumStripType.CHANCE_GREEN:
			case EnumStripType.CHANCE_BLUE:
			case EnumStripType.CHANCE_ORANGE:
				return chanceSpinProcess;
			case EnumStripType.BOSS_TITLE:
				return bossTitleSpinProcess;
			case EnumStripType.BOSS:
				return bossSpinProcess;
			case EnumStripType.FREE_SPIN:
				return freeSpinProcess;
		case EnumStripType.MULTIPLY_WILD:
				return multiplyWildBonusGameSpinProcess;
			default:
				return normalSpinProcess;
		}
	}	
}
