// Stand-in for the Parse SDK's ParseUser: sign-up, log-in and log-out against the in-process ParseServer, and
// the signed-in user, whose session the server keeps between runs.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	[ParseClassName("_User")]
	public class ParseUser : ParseObject
	{
		static ParseUser current;

		string password;

		public string Username
		{
			get { return ContainsKey("username") ? (string)this["username"] : null; }
			set { this["username"] = value; }
		}

		public string Password
		{
			set { password = value; }
		}

		public string Email
		{
			get { return ContainsKey("email") ? (string)this["email"] : null; }
			set { this["email"] = value; }
		}

		/// <summary>The signed-in user, or null.</summary>
		public static ParseUser CurrentUser
		{
			get
			{
				string id = ParseServer.CurrentUserId;
				if(current == null && id != null)
				{
					Dictionary<string, object> row = ParseServer.Row("_User", id);
					if(row != null) current = (ParseUser)FromRow("_User", row, true);
				}
				return current;
			}
		}

		public static ParseQuery<ParseUser> Query
		{
			get { return new ParseQuery<ParseUser>(); }
		}

		/// <summary>Registers the user and signs it in; fails with UsernameTaken if the name is in use.</summary>
		public Task SignUpAsync()
		{
			if(string.IsNullOrEmpty(Username)) return Task.FromException(new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name."));
			if(string.IsNullOrEmpty(password)) return Task.FromException(new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password."));
			if(ParseServer.Table("_User").Any(row => Equals(row["username"], Username))) return Task.FromException(new ParseException(ParseException.ErrorCode.UsernameTaken, "Account already exists for this username."));

			Task save = SaveAsync();
			if(!save.IsFaulted) SignIn(this);
			return save;
		}

		/// <summary>Signs the user in; fails with ObjectNotFound for an unknown name or a wrong password.</summary>
		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			Dictionary<string, object> row = ParseServer.Table("_User").Find(user => Equals(user["username"], username) && user.TryGetValue("password", out object stored) && Equals(stored, password));
			if(row == null) return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters"));

			var user = (ParseUser)FromRow("_User", row, true);
			SignIn(user);
			return Task.FromResult(user);
		}

		public static void LogOut()
		{
			current = null;
			ParseServer.CurrentUserId = null;
		}

		public static Task LogOutAsync()
		{
			LogOut();
			return Task.CompletedTask;
		}

		/// <summary>Sessions here never expire, so there is nothing to upgrade.</summary>
		public static Task EnableRevocableSessionAsync()
		{
			return Task.CompletedTask;
		}

		internal override void Saving(Dictionary<string, object> values)
		{
			if(password != null) values["password"] = password;
		}

		/// <summary>Drops the user object held in memory (the store is being loaded again).</summary>
		internal static void Forget()
		{
			current = null;
		}

		static void SignIn(ParseUser user)
		{
			ParseServer.CurrentUserId = user.ObjectId;
			current = user;
		}
	}
}
