/*
 * A component whose Start and Update hooks are empty, so it adds no behaviour of its own.
 */
using UnityEngine;

public class MultiplyWildableReelChasingView : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
