/*
 * Holds references to one bet toggle's on image, disable overlay and lock-level text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetToggleView : MonoBehaviour
{
	public Toggle toggle;
	public Image imgOn;
	public GameObject Disable;
	public Text txtLockLevel;
}
