using System.Collections;

/// <summary>
/// The steps of a platform around a scene change.
/// </summary>
public interface ILoadingProcess
{
	IEnumerator Preprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType);

	IEnumerator Postprocess(EnumSceneType currentSceneType, EnumSceneType moveSceneType);
}
