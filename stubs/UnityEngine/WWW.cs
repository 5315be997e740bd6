// Stand-in for UnityEngine.WWW (Unity 5.0): fetches a URL over real HTTP (the machine's proxy settings apply,
// as they are when the request is made). A URL that is not http(s), such as an APK's jar: path, fails at once
// with an error and no bytes.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly Task<byte[]> request;
		byte[] content;
		string failure;

		public WWW(string url)
		{
			request = url.StartsWith("http://") || url.StartsWith("https://")
				? new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(url)
				: Task.FromException<byte[]>(new NotSupportedException("unsupported URL " + url));
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string error
		{
			get { return isDone ? Result().failure : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? Result().content : new byte[0]; }
		}

		internal void WaitUntilDone()
		{
			((IAsyncResult)request).AsyncWaitHandle.WaitOne();
		}

		WWW Result()
		{
			if(content == null && failure == null)
			{
				if(request.IsCompletedSuccessfully) content = request.Result;
				else
				{
					failure = request.Exception?.GetBaseException().Message ?? "canceled";
					content = new byte[0];
				}
			}
			return this;
		}

		public void Dispose()
		{
		}
	}
}
