/// <summary>
/// Carries the options for generating one spin: the bonus game, free spin and multiply wild flags,
/// an optional reel strip change, a random keep count and a multiply wild bonus entity. The
/// three-flag constructor sets only the spin kind and leaves no strip change, a keep count of 0 and
/// a null entity. SetChangeReelStrip sets the flag and the strip type together. The ChangeReelStrip
/// setter changes only the flag, so the type stays at its last value, or the enum's default if
/// never set.
/// </summary>
public class SlotSpinGenerateConfiguration
{
	private bool changeReelStrip = false;
	private bool bonusGame = false;
	private bool freeSpin = false;
    private bool multiplyWild = false;

	private EnumStripType changeReelStripType;

	private int randomKeepCount = 0;

    private MultiplyWildBonusEntity multiplyWildBonusEntity;

	public SlotSpinGenerateConfiguration ()
	{
	}

	public SlotSpinGenerateConfiguration (bool bonusGame, bool freeSpin, bool multiplyWild)
	{
		this.bonusGame = bonusGame;
		this.freeSpin = freeSpin;
        this.multiplyWild = multiplyWild;
	}

	public void SetChangeReelStrip(EnumStripType changeReelStripType)
    {
		this.changeReelStrip = true;
		this.changeReelStripType = changeReelStripType;
    }
    
    #region property implementation
	public bool BonusGame
	{
		get
		{
			return bonusGame;
		}
		set
		{
			bonusGame = value;
		}
	}

	public bool FreeSpin
    {
        get
        {
            return freeSpin;
        }
        set
        {
            freeSpin = value;
        }
    }

    public bool MultiplyWild
    {
        get
        {
            return multiplyWild;
        }
        set
        {
            multiplyWild = value;
        }
    }

    public MultiplyWildBonusEntity MultiplyWildBonusEntity
    {
        get
        {
            return multiplyWildBonusEntity;
        }
        set
        {
            multiplyWildBonusEntity = value;
        }
    }

	public bool ChangeReelStrip
	{
		get
		{
			return changeReelStrip;
		}
		set
		{
			changeReelStrip = value;
		}
	}

	public EnumStripType ChangeReelStripType
	{
		get
		{
			return changeReelStripType;
		}
		set
		{
			changeReelStripType = value;
		}
	}
    public int RandomKeepCount
    {
        get
        {
            return randomKeepCount;
        }
        set
        {
            randomKeepCount = value;
        }
    }
    #endregion
}
