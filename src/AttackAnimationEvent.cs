/*
 * Forwards an animation's attack fire and attack end moments, tagged with attackType, to the own
 * or the friend character view, chosen by isOwnCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackAnimationEvent : MonoBehaviour {

	public EnumAnimationAttackType attackType;

	public bool isOwnCharacter = false;

	public void AttackFire() {

		if(isOwnCharacter) {
			OwnCharacterView.instance.CallOnAttackFire(attackType);
		}
		else {
			FriendCharacterView.instance.CallOnAttackFire(attackType);
		}

		LogManager.D("Attack Fire");
	}

	public void AttackEnd() {

		if(isOwnCharacter) {
			OwnCharacterView.instance.CallOnAttackEnded(attackType);
		}
		else {
			FriendCharacterView.instance.CallOnAttackEnded(attackType);
		}
	}
}
