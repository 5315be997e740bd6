using UnityEngine;

/// <summary>
/// The mark over a reel that has stopped.
/// </summary>
public class ReelStopView : MonoBehaviour
{
	public void Initialize()
	{
		// pending #6
	}

	public void Show(int reelIndex, EnumStripType stripType)
	{
		// pending #6
	}

	public void Hide()
	{
		// pending #6
	}
}
