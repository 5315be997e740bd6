using System.Collections;
using System.Threading.Tasks;

/// <summary>
/// The result of a service coroutine: the service calls Complete with a return code and its data,
/// which go to the callback that the caller set.
/// </summary>
public class CompleteCallback
{
	public const int OK = 0;
	public const int FAILED = -1;
	public const int Duplicate = 1;
	public const int ExceedFriend = 2;

	public delegate void ParseCallback(int returnCode, object obj);

	/// <summary>
	/// Tells the service to show ProgressUtils while it works.
	/// </summary>
	public bool isShowProgress = true;

	private ParseCallback parseCallback;

	public void SetParseCallback(ParseCallback callback)
	{
		parseCallback = callback;
	}

	public void Complete(int returnCode)
	{
		Complete(returnCode, null);
	}

	public void Complete(int returnCode, object obj)
	{
		if (parseCallback != null)
		{
			parseCallback(returnCode, obj);
		}
	}

	/// <summary>
	/// Waits for a service's request, with the progress shown if asked; a failed request is
	/// logged and completes this callback with FAILED.
	/// </summary>
	public IEnumerator Wait(Task t, bool isShowProgress, string progressName)
	{
		if (isShowProgress)
		{
			ProgressUtils.instance.Show(progressName);
		}
		while (!t.IsCompleted)
		{
			yield return null;
		}
		if (isShowProgress)
		{
			ProgressUtils.instance.Hide(progressName);
		}
		if (t.IsFaulted || t.IsCanceled)
		{
			LogManager.E(progressName + ", " + (t.Exception == null ? "canceled" : t.Exception.GetBaseException().Message));
			Complete(FAILED, null);
		}
	}
}
