/*
 * Plays a friend character's attack animation, chosen by a 1-based character ID, and lets callers
 * wait on it. ShowCharacterAttack activates the animator and its parent, sets the FriendAttack
 * bool and yields each frame until showingAttack goes false. CallOnAttackEnded or
 * HideCharacterAttack clears that flag. CallOnAttackFire raises ATTACK and clears
 * characterAttacking, so that flag covers only the stretch before the hit fires.
 */
using UnityEngine;
using System.Collections;

public class FriendCharacterView : ZFSingletonMonoBehaviour<FriendCharacterView>
{	
	#region EVENT
	public static event System.Action<EnumCharacterState> OnCharacterChangeState;
	#endregion
	
    public Animator[] chanceAttackAnimator;
	public GameObject chanceTargetEffectGameObject;

	private bool showingAttack = false;
	private bool characterAttacking = false;

	private string animatorParmater = "FriendAttack";
	/// <summary>
	/// Starts at 1 so that Reset, run from Initialize, hides the first animator even before any
	/// attack has been shown.
	/// </summary>
	int characterID = 1;

    #region Initialize methods
    public override IEnumerator Initialize()
    {
        Reset();
        yield break;
    }
    #endregion

    public IEnumerator ShowCharacterAttack(int characterID, EnumStripType stripType)
    {
		this.characterID = characterID;
        // Only the array is checked here; it must hold an element at characterID-1, so ID 2 uses
        // chanceAttackAnimator[1].
        if(chanceAttackAnimator != null)
        {
			_SetActive(chanceAttackAnimator[characterID-1].gameObject.transform.parent.gameObject, true);
            _SetActive(chanceAttackAnimator[characterID-1].gameObject, true);
            chanceAttackAnimator[characterID-1].SetBool(animatorParmater, true);
            
            characterAttacking = true;
            showingAttack = true;
        }

        if(OnCharacterChangeState != null)
        {
			OnCharacterChangeState(EnumCharacterState.ATTACK);
        }

		// The coroutine returns only after an animation end event or a hide call clears
		// showingAttack.
		while(showingAttack)
		{
			yield return null;
		}
	}

	public void HideCharacterAttack()
    {
		_SetActive(chanceAttackAnimator[characterID-1].gameObject.transform.parent.gameObject, false);
		_SetActive(chanceAttackAnimator[characterID-1].gameObject, false);
		
        characterAttacking = false;
		showingAttack = false;
    }

    public void Reset()
    {
        HideCharacterAttack();
    }

    #region Event Handling
    public void CallOnAttackFire(EnumAnimationAttackType animationAttackType)
    {
		if(LogManager.EnableDebugLog)
		{
			LogManager.D(this, "CallOnAttackFire : " + animationAttackType.ToString());
		}

        if(OnCharacterChangeState != null)
        {
            OnCharacterChangeState(EnumCharacterState.ATTACK);
        }

        characterAttacking = false;
    }

    /**
     *  Called when the current chance attack had been finished.
     **/
    public void CallOnAttackEnded(EnumAnimationAttackType animationAttackType)
    {
		if(chanceAttackAnimator[characterID-1] != null)
			chanceAttackAnimator[characterID-1].SetBool(animatorParmater, false);

		showingAttack = false;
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
    #endregion
}
