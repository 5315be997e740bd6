using UnityEngine;

/// <summary>
/// The lobby: its stage buttons and the black base behind its popups.
/// </summary>
public class LobbyStageController : MonoBehaviour
{
	public static LobbyStageController instance;

	public GameObject blackBase;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// A stage button: the lobby gives way to the stage that the button holds.
	/// </summary>
	public void OnClickStage(StageEntity stage)
	{
		LoadingController.instance.SimpleGO(EnumSceneType.LOBBY, SceneTypeHelper.GetEnumSceneType(stage.stageNumber));
	}

	public void PopupHideBlackBase()
	{
		blackBase.SetActive(false);
	}
}
