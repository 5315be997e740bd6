/*
 * Drives the player's own character through idle, ready and attack animations by strip type. Reset
 * runs on every enable through Initialize. It picks the character prefab from the user's
 * characterID, rebinds the animators from that prefab's children, shows its idle object and hides
 * every attack object. ShowCharacterReady and ShowCharacterAttack pick the chance, bonus, boss or
 * daily animator from the strip type. Bonus also covers free spin and multiply wild. The attack
 * coroutine then yields until the matching flag is cleared. Animation events call
 * CallOnAttackFire, which reports ATTACK with the stored strip type, and CallOnAttackEnded, which
 * clears the flag for its attack type.
 */
using UnityEngine;
using System.Collections;

public class OwnCharacterView : ZFSingletonMonoBehaviour<OwnCharacterView>
{	
	#region EVENT
	public static event System.Action<EnumStripType, EnumCharacterState> OnCharacterChangeState;
	public static event System.Action OnShowChanceTargetEffect;
	#endregion

	public GameObject[] characterArr;
	public GameObject defaultGameObject;
    public Animator bossAttackAnimator;
    public Animator bonusAttackAnimator;
    public Animator chanceAttackAnimator;
    public Animator dailyAttackAnimator;
	public GameObject chanceTargetEffectGameObject;

	/// <summary>
	/// When set, ShowDefaultCharacter rebinds only the daily animator. The daily branches run only
	/// for strip types that fail every other check.
	/// </summary>
	public bool useDailyBonus = false;

	#region PRIVATE MEMBER VARIABLES
	private bool showingChanceAttack = false;
	private bool showingBonusAttack = false;
	private bool showingBossAttack = false;
    private bool showingDailyAttack = false;

	private bool characterAttacking = false;

	/// <summary>
	/// All four parameters name the same animator bool. It is set true to start an attack and false
	/// on ready or when the attack ends.
	/// </summary>
	private string chanceAnimatorParmater = "Idle_AttackNormal";
	private string bonusAnimatorParameter = "Idle_AttackNormal";
	private string bossAnimatorParameter = "Idle_AttackNormal";
    private string dailyAnimatorParameter = "Idle_AttackNormal";

	/// <summary>
	/// ShowCharacterAttack stores this so that CallOnAttackFire can report the strip type of the
	/// attack in progress.
	/// </summary>
	private EnumStripType currentStripType = EnumStripType.NONE;
	#endregion

	#region Initialize methods
	public void OnEnable()
	{
		StartCoroutine(Initialize());
	}

	public override IEnumerator Initialize()
	{
		this.Reset();
		yield break;
	}
	#endregion

	public void ShowCharacterReady(EnumStripType stripType)
    {
		// Order matters: a strip type is tested as chance, then as bonus, free spin or multiply
		// wild, then as boss. It reaches the daily branch only if useDailyBonus is set.
		if(StripTypeHelper.IsChanceStrip(stripType))
        {
            if(chanceAttackAnimator != null)
            {
                _SetActive(chanceAttackAnimator.gameObject, true);
				chanceAttackAnimator.SetBool(chanceAnimatorParmater, false);

                // In this branch and the bonus branch, the other characters are hidden only when
                // the animator exists. The boss branch hides them regardless.
                this.HideBonusCharacter();
				this.HideBossCharacter();
			}
        }
		else if(StripTypeHelper.IsBonusGameStrip(stripType) 
			|| StripTypeHelper.IsFreeSpinStrip(stripType)
			|| StripTypeHelper.IsMultiplyWildStrip(stripType))
        {
            LogManager.D("Show Bonus Character Ready");

            if(bonusAttackAnimator != null)
            {
                _SetActive(bonusAttackAnimator.gameObject, true);
				bonusAttackAnimator.SetBool(bonusAnimatorParameter, false);
						
                this.HideChanceCharacter();
				this.HideBossCharacter();
			}
        }
		else if (StripTypeHelper.IsBossStrip(stripType))
        {
            LogManager.D(this, "Show Boss Character Ready");

			if(bossAttackAnimator != null)
            {
				_SetActive(bossAttackAnimator.gameObject, true);
				bossAttackAnimator.SetBool(bossAnimatorParameter, false);
			}
            
			this.HideBonusCharacter();
            this.HideChanceCharacter();

		}
        else if(useDailyBonus)
        {
            LogManager.D(this, "Show Daily Bonus Character Ready");

            if(dailyAttackAnimator != null)
            {
                _SetActive(dailyAttackAnimator.gameObject, true);
                dailyAttackAnimator.SetBool(dailyAnimatorParameter, false);
            }
        }

		// The ATTACK_READY event and hiding the idle object happen for every strip type, even when
		// no branch matched.
		if(OnCharacterChangeState != null)
        {
			OnCharacterChangeState(stripType, EnumCharacterState.ATTACK_READY);
        }

        this.HideDefaultCharacter();
	}

    public IEnumerator ShowCharacterAttack(EnumStripType stripType)
    {
		if(LogManager.EnableDebugLog)
		{
			LogManager.D(this, "Start Character Attack : " + stripType);
		}

        currentStripType = stripType;

		
        if(StripTypeHelper.IsChanceStrip(stripType))
        {
			if(chanceAttackAnimator != null)
			{
				_SetActive(chanceAttackAnimator.gameObject, true);
				chanceAttackAnimator.SetBool(chanceAnimatorParmater, true);
			    
				showingChanceAttack = true;
				characterAttacking = true;
						
			    this.HideBonusCharacter();
			    this.HideBossCharacter();
                this.HideDefaultCharacter();

			    // Waits until CallOnAttackEnded with CHANCE, or Reset, clears the flag. If the
			    // chance animator is null, the coroutine ends at once without waiting.
			    while(showingChanceAttack)
			    {
				    yield return null;
			    }
			}
		}
        else if(StripTypeHelper.IsBonusGameStrip(stripType) 
			|| StripTypeHelper.IsFreeSpinStrip(stripType)
			|| StripTypeHelper.IsMultiplyWildStrip(stripType))
		{
            LogManager.D("Show Bonus Character Attack ");

			if(bonusAttackAnimator != null)
			{
				_SetActive(bonusAttackAnimator.gameObject, true);
				bonusAttackAnimator.SetBool(bonusAnimatorParameter, true);
				
                showingBonusAttack = true;
				characterAttacking = true;

                this.HideChanceCharacter();
				this.HideBossCharacter();
                this.HideDefaultCharacter();

				while(showingBonusAttack)
				{
					yield return null;
				}
			}
		}
		else if(StripTypeHelper.IsBossStrip(stripType))
		{
			LogManager.D("Show Boss Character Attack");

			if(bossAttackAnimator != null)
			{
				_SetActive(bossAttackAnimator.gameObject, true);
				bossAttackAnimator.SetBool(bossAnimatorParameter, true);
				
                showingBossAttack = true;
				characterAttacking = true;

				this.HideBonusCharacter();
				this.HideChanceCharacter();
                this.HideDefaultCharacter();

				while(showingBossAttack)
				{
					yield return null;
				}
			}
		}
        else if(useDailyBonus)
        {
            LogManager.D(this, "Show Daily Bonus Character Attack");

            if(dailyAttackAnimator != null)
            {
                _SetActive(dailyAttackAnimator.gameObject, true);
                dailyAttackAnimator.SetBool(dailyAnimatorParameter, true);

                showingDailyAttack = true;
                characterAttacking = true;

                while(showingDailyAttack)
                {
                    yield return null;
                }
            }
        }
    }

    public void HideChanceCharacter()
    {
        if(chanceAttackAnimator != null)
        {
            _SetActive(chanceAttackAnimator.gameObject, false);
        }
	}

    public void HideBonusCharacter()
    {
        if(bonusAttackAnimator != null)
        {
            _SetActive(bonusAttackAnimator.gameObject, false);
        }
	}

    public void HideBossCharacter()
    {
        if(bossAttackAnimator != null)
        {
            _SetActive(bossAttackAnimator.gameObject, false);
        }
	}

    public void HideDailyCharacter()
    {
        if(dailyAttackAnimator != null)
        {
            _SetActive(dailyAttackAnimator.gameObject, false);
        }
    }

	public void ShowChanceTargetEffect()
	{
		_SetActive(chanceTargetEffectGameObject, true);

		if(OnShowChanceTargetEffect != null)
		{
			OnShowChanceTargetEffect();
		}
	}

	public void HideChanceTargetEffect()
	{
		_SetActive(chanceTargetEffectGameObject, false);
	}

    private void ShowDefaultCharacter()
	{
		if(UserController.instance.UserModel != null)
        {
            int characterID = UserController.instance.UserModel.characterID;
            // characterID is 1-based: an ID of 3 needs at least three entries and selects
            // characterArr[2].
            if(characterArr != null && characterArr.Length > characterID-1)
            {
                var objCharacter = characterArr[characterID-1];
                // In daily mode only dailyAttackAnimator is rebound; defaultGameObject and the
                // other three animators keep whatever they already hold.
                if(useDailyBonus)
                {
                    // The animators are looked up by child name on the chosen prefab. Daily mode
                    // reuses the AttackBonus child.
                    dailyAttackAnimator = objCharacter.transform.FindChild ("AttackBonus").GetComponent<Animator> ();
                }
                else
                {
                    defaultGameObject = objCharacter.transform.FindChild("Idle").gameObject;
                    bossAttackAnimator = objCharacter.transform.FindChild("AttackBoss").GetComponent<Animator>();
                    bonusAttackAnimator = objCharacter.transform.FindChild("AttackBonus").GetComponent<Animator>();
                    chanceAttackAnimator = objCharacter.transform.FindChild("AttackChance").GetComponent<Animator>();
                }

                // Every character object is turned off first, so only the chosen one is left
                // active.
                foreach(var obj in characterArr)
                {
                    _SetActive(obj, false);
                }
                
                _SetActive(objCharacter, true);
            }
        }

        // This runs even without a user model, so it falls back to whatever defaultGameObject
        // already holds.
        if(defaultGameObject != null && !defaultGameObject.activeSelf)
        {
            _SetActive(defaultGameObject, true);
        }
        

        if(OnCharacterChangeState != null)
        {
            OnCharacterChangeState(EnumStripType.NONE, EnumCharacterState.IDLE);
        }
	}

    private void HideDefaultCharacter()
	{
		_SetActive(defaultGameObject, false);
	}
    #region PUBLIC METHODS
    /// <summary>
    /// ShowDefaultCharacter runs first because it reassigns the animators that the hides below act
    /// on.
    /// </summary>
    public void Reset()
    {
        this.ShowDefaultCharacter();
        this.HideChanceCharacter();
		this.HideChanceTargetEffect();
        this.HideBonusCharacter();
        this.HideBossCharacter();
        this.HideDailyCharacter();

        // Clearing the showing flags also lets any ShowCharacterAttack coroutine still waiting on
        // them finish.
        characterAttacking = false;
        
        showingChanceAttack = false;
        showingBonusAttack = false;
        showingBossAttack = false;
        showingDailyAttack = false;
	}
	#endregion

	#region Event Handling
	public void CallOnAttackFire(EnumAnimationAttackType animationAttackType)
    {
		if(LogManager.EnableDebugLog)
		{
			LogManager.D(this, "CallOnAttackFire : " + animationAttackType.ToString());
		}

        if(OnCharacterChangeState != null)
        {
            OnCharacterChangeState(currentStripType, EnumCharacterState.ATTACK);
        }

        // characterAttacking stays true only from the start of an attack until its fire event, not
        // until the attack ends.
        characterAttacking = false;
	}

	/**
	 *  Called when the current chance attack had been finished.
	 **/
	public void CallOnAttackEnded(EnumAnimationAttackType animationAttackType)
	{
        // Only the flag for the given type is cleared. An end event for a different type leaves
        // the attack that is playing still waiting.
        switch(animationAttackType)
		{
			case EnumAnimationAttackType.BONUS:
                if(bonusAttackAnimator != null)
				    bonusAttackAnimator.SetBool(bonusAnimatorParameter, false);

				showingBonusAttack = false;
				break;
			case EnumAnimationAttackType.BOSS:
                if(bossAttackAnimator != null)
				    bossAttackAnimator.SetBool(bossAnimatorParameter, false);

				showingBossAttack = false;
				break;
			case EnumAnimationAttackType.CHANCE:
                if(chanceAttackAnimator != null)
				    chanceAttackAnimator.SetBool(chanceAnimatorParmater, false);

				showingChanceAttack = false;
				break;
            case EnumAnimationAttackType.DAILY_BONUS:
                if(dailyAttackAnimator != null)
                    dailyAttackAnimator.SetBool(dailyAnimatorParameter, false);

                showingDailyAttack = false;
                break;
		    // Types with no case here change no state.
		    default:
                break;
		}
	}
    #endregion

    #region Property implementation
    public bool CharacterAttacking
    {
		get
		{
			return characterAttacking;
		}
		set
		{
			characterAttacking = value;
		}
	}

	/// <summary>
	/// Setting this false from outside releases a waiting bonus attack, but the animator bool is
	/// not reset.
	/// </summary>
	public bool ShowingBonusAttack
	{
		get
		{
			return showingBonusAttack;
		}
		set
		{
			showingBonusAttack = value;
		}
	}
    #endregion
}
