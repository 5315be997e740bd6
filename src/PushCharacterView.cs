/*
 * Holds collect and watch-video buttons, a bonus layer and description text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PushCharacterView : MonoBehaviour
{
	public Button btnCollect;
	public Button btnWatchVideo;

	public GameObject layerBonus;
	public Text txtDescription;
}
