/// <summary>
/// A popup that gives its reward once the result of a watched video is closed.
/// </summary>
public interface CompleteAdViewResult
{
	void onFinishAdViewResult();
}
