/// <summary>
/// Scene types, from NONE through login and lobby to three stages.
/// </summary>
public enum EnumSceneType
{
	NONE,
	LOGIN,
	LOBBY,
	STAGE_01,
	STAGE_02,
	STAGE_03
}
