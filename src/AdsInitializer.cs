using UnityEngine;

/// <summary>
/// Starts the video ad service and tells whether a video is ready.
/// </summary>
public class AdsInitializer : MonoBehaviour
{
	public static AdsInitializer instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Initialize()
	{
		// pending #5
	}

	public bool IsReadyAdvertise(bool flag)
	{
		// pending #5
		return false;
	}
}
