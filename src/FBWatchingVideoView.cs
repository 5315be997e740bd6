using UnityEngine;

/// <summary>
/// The view shown while a video plays on Facebook.
/// </summary>
public class FBWatchingVideoView : MonoBehaviour
{
	// pending #9
}
