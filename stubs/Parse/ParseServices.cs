// Stand-in for the rest of the Parse SDK that src uses: its exception and error codes, ParseConfig (the config
// values of the in-process ParseServer), push notifications (no push server here: the event never fires) and
// ParseInitializeBehaviour.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode
		{
			OtherCause = -1,
			ObjectNotFound = 101,
			UsernameMissing = 200,
			PasswordMissing = 201,
			UsernameTaken = 202,
			InvalidSessionToken = 209
		}

		public ParseException(ErrorCode code, string message, Exception cause = null) : base(message, cause)
		{
			Code = code;
		}

		public ErrorCode Code { get; private set; }
	}

	public class ParseConfig
	{
		readonly Dictionary<string, object> values;

		ParseConfig(Dictionary<string, object> values)
		{
			this.values = values;
		}

		public static Task<ParseConfig> GetAsync()
		{
			return Task.FromResult(new ParseConfig(ParseServer.Config()));
		}

		/// <summary>The value as T; false when the config has no such key or the value isn't a T.</summary>
		public bool TryGetValue<T>(string key, out T result)
		{
			result = default(T);
			if(!values.TryGetValue(key, out object value)) return false;
			try
			{
				result = ParseObject.ConvertTo<T>(ParseServer.Decode(value, true));
				return true;
			}
			catch(Exception e) when(e is InvalidCastException || e is FormatException || e is OverflowException)
			{
				return false;
			}
		}
	}

	public class ParsePushNotificationEventArgs : EventArgs
	{
		public IDictionary<string, object> Payload { get; private set; }

		public string StringPayload { get; private set; }
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived
		{
			add { }
			remove { }
		}
	}

	/// <summary>The scene object that starts Parse with the application's keys. The in-process server needs no
	/// keys; they are kept as the object's values.</summary>
	public class ParseInitializeBehaviour : MonoBehaviour
	{
		public string applicationID;
		public string dotnetKey;

		public virtual void Awake()
		{
			// Nothing to connect to: ParseServer runs in this process.
		}
	}
}
