using UnityEngine;

/// <summary>
/// The lobby: its stage buttons and the black base behind its popups.
/// </summary>
public class LobbyStageController : MonoBehaviour
{
	public static LobbyStageController instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void PopupHideBlackBase()
	{
		// pending #5
	}
}
