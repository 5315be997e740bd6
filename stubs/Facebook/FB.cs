// Stand-in for the Facebook SDK for Unity (6.x): sign-in and the Graph call src makes, answered for a local
// player whose id, name and e-mail are the settings in FacebookPlayer. Canvas payments answer unpaid: the
// order is cancelled, unless a test has set StoreBilling.answersPaid. MiniJSON reads JSON into dictionaries, lists, longs, doubles, strings and bools.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}

public class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	public static string AppId
	{
		get { return FacebookPlayer.appId; }
	}

	public static string UserId
	{
		get { return IsLoggedIn ? FacebookPlayer.id : string.Empty; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if(onInitComplete != null) onInitComplete();
	}

	public static void ActivateApp()
	{
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = IsInitialized;
		string text = IsLoggedIn ? JsonSerializer.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", FacebookPlayer.id } }) : "{\"is_logged_in\":false}";
		if(callback != null) callback(new FBResult(text));
	}

	/// <summary>The Graph API: answers "/me" with the fields asked for.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult result;
		if(!IsLoggedIn)
		{
			result = new FBResult(string.Empty, "not logged in");
		}
		else if(query.Split('?')[0] != "/me")
		{
			result = new FBResult(string.Empty, "unsupported query " + query);
		}
		else
		{
			var values = new Dictionary<string, string> { { "id", FacebookPlayer.id }, { "name", FacebookPlayer.name }, { "email", FacebookPlayer.email } };
			string fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7) : "id,name";
			var answer = fields.Split(',').Append("id").Distinct().Where(values.ContainsKey).ToDictionary(field => field, field => values[field]);
			result = new FBResult(JsonSerializer.Serialize(answer));
		}
		if(callback != null) callback(result);
	}

	public class Canvas
	{
		/// <summary>A payment dialog that the player cancels, or that completes the order when a test has set
		/// StoreBilling.answersPaid.</summary>
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			if(callback == null) return;
			if(!StoreBilling.answersPaid)
			{
				callback(new FBResult("{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}"));
				return;
			}
			var answer = new Dictionary<string, string> { { "payment_id", Guid.NewGuid().ToString("N") }, { "quantity", quantity.ToString() }, { "status", "completed" }, { "signed_request", Guid.NewGuid().ToString("N") } };
			callback(new FBResult(JsonSerializer.Serialize(answer)));
		}
	}
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}

	/// <summary>The local player that the stand-in signs in: settings of the host.</summary>
	public static class FacebookPlayer
	{
		public static string appId = "local-app";
		public static string id = "100000000000001";
		public static string name = "Local Player";
		public static string email = "player@localhost";
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>A JSON text as Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or
		/// null; null for text that isn't JSON.</summary>
		public static object Deserialize(string json)
		{
			if(json == null) return null;
			try
			{
				using(JsonDocument document = JsonDocument.Parse(json)) return Read(document.RootElement);
			}
			catch(JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch(element.ValueKind)
			{
			case JsonValueKind.Object:
				return element.EnumerateObject().ToDictionary(property => property.Name, property => Read(property.Value));
			case JsonValueKind.Array:
				return element.EnumerateArray().Select(Read).ToList();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.TryGetInt64(out long number) ? (object)number : element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
