/*
 * Maps scene values. IsStageScene is true only for STAGE_01 to STAGE_03; GetLoadingSceneType picks
 * the loading scene for the lobby, login and each stage; GetEnumSceneType turns stage numbers 1 to
 * 3 into their stage scenes. Any value outside these cases falls back to false or NONE; for
 * example, GetEnumSceneType(4) and GetEnumSceneType(0) both return EnumSceneType.NONE.
 */
using UnityEngine;

public class SceneTypeHelper 
{
	public static bool IsStageScene ( EnumSceneType enumSceneType )
	{
		bool isStage = false;
		
		switch ( enumSceneType )
		{
			case EnumSceneType.STAGE_01:
			case EnumSceneType.STAGE_02:
			case EnumSceneType.STAGE_03:
				isStage = true;
				break;
		}
		
		return isStage;
	}
	/// <summary>
	/// Scenes without a case, NONE included, return EnumLoadingSceneType.NONE.
	/// </summary>
	public static EnumLoadingSceneType GetLoadingSceneType( EnumSceneType enumSceneType )
	{
		EnumLoadingSceneType enumLoadingSceneType = EnumLoadingSceneType.NONE;
		
		switch ( enumSceneType )
		{
			case EnumSceneType.LOBBY:
			enumLoadingSceneType = EnumLoadingSceneType.MAIN_LOADING;
				break;
			case EnumSceneType.LOGIN:
			enumLoadingSceneType = EnumLoadingSceneType.LOGIN_LOADING;
				break;
			case EnumSceneType.STAGE_01:
			enumLoadingSceneType = EnumLoadingSceneType.STAGE_01_LOADING;
				break;
			case EnumSceneType.STAGE_02:
			enumLoadingSceneType = EnumLoadingSceneType.STAGE_02_LOADING;
				break;
			case EnumSceneType.STAGE_03:
			enumLoadingSceneType = EnumLoadingSceneType.STAGE_03_LOADING;
				break;
		}
		
		return enumLoadingSceneType;
	}
	
	public static EnumSceneType GetEnumSceneType ( int stageNumber )
	{
		EnumSceneType enumSceneType = EnumSceneType.NONE;
		
		switch ( stageNumber )
		{
			case 1:
			enumSceneType = EnumSceneType.STAGE_01;
				break;

			case 2:
			enumSceneType = EnumSceneType.STAGE_02;
				break;

			case 3:
			enumSceneType = EnumSceneType.STAGE_03;
				break;
		}
		
		return enumSceneType;
	}
}
