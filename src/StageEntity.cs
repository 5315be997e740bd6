/*
 * Holds a stage number on a GameObject, editable in the Inspector.
 */
using UnityEngine;

public class StageEntity : MonoBehaviour {
	public int stageNumber;
}
