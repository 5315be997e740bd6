/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

public class ImmutableObject : MonoBehaviour {

	public ImmutableObject(){}

	public void Awake() {
		if( gameObject != null ) {
			DontDestroyOnLoad( gameObject );
		}
	}
}
