/*
 * Wraps a ParseUser and exposes its fields as typed properties. Most getters read through
 * ParseHelper with a key string. Every setter writes into the user's field dictionary through the
 * indexer, and none of them saves. A few setters add rules: UserCoins records the previous
 * balance, level ignores values below 1, and isSound also sets the global AudioListener volume.
 * userIndex and beforeApplyUserCoins live only on this object and are never written to the
 * ParseUser.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Parse;

public class UserModel {
		/// <summary>
		/// Every field-backed property indexes into this user, so each throws if it is null.
		/// </summary>
		private ParseUser parseUser;
		
		private int userIndex;
		private long beforeApplyUserCoins;
		
		public UserModel () {
				// The field is always null at this point, so this always takes
				// ParseUser.CurrentUser, which is null when nobody is logged in.
				if (parseUser == null) {
					parseUser = ParseUser.CurrentUser;
				}
		}
		
		/// <summary>
		/// Swaps the wrapped user. userIndex and beforeApplyUserCoins keep their values from before
		/// the swap.
		/// </summary>
		public void SetParseUser (ParseUser user) {
				parseUser = user;
		}
		
		public ParseUser ParseUser {
				get { return parseUser; }
		}
		
		public int UserIndex {
			get { return userIndex; }
			set { userIndex = value; }
		}
	
		/// <summary>
		/// UserCoins is another name for pointBalance, but its setter first copies the old balance
		/// into beforeApplyUserCoins. For example, with a balance of 1000, setting 1500 makes
		/// BeforeApplyUserCoins 1000 and UserCoins 1500. Setting pointBalance directly skips this
		/// copy.
		/// </summary>
		public long UserCoins {
				get { return pointBalance; }
				set { 
					beforeApplyUserCoins = pointBalance;
					pointBalance = value; 
				}
		}
		
		public long BeforeApplyUserCoins {
			get { return beforeApplyUserCoins; }
			set { 
				beforeApplyUserCoins = value;
			}		
		}
		
		public string UserID {
				// These three string getters use the indexer and ToString directly rather than
				// ParseHelper, so a missing or null field throws instead of giving a default.
				get { return parseUser ["username"].ToString(); }
				set { parseUser ["username"] = value; }
		}
		
		public string nickName {
				get { return parseUser ["nickName"].ToString(); }
				set { parseUser ["nickName"] = value; }
		}
		
		public string Email {
			get { return parseUser ["Email"].ToString(); }
			set { parseUser ["Email"] = value; }
		}
		
		public int userTypeID {
			get { return ParseHelper.GetInteger (parseUser, "userTypeID"); }
			set { parseUser ["userTypeID"] = value; }
		}
		
		public int userStatusTypeID {
			get { return ParseHelper.GetInteger (parseUser, "userStatusTypeID"); }
			set { parseUser ["userStatusTypeID"] = value; }
		}
		
		public long totalWinPoint {
			get { return ParseHelper.GetLong (parseUser, "totalWinPoint"); }
			set { parseUser ["totalWinPoint"] = value; }
		}
		
		public long biggestWinPoint {
			get { return ParseHelper.GetLong (parseUser, "biggestWinPoint"); }
			set { parseUser ["biggestWinPoint"] = value; }
		}
		
		public long totalSpinCount {
			get { return ParseHelper.GetLong (parseUser, "totalSpinCount"); }
			set { parseUser ["totalSpinCount"] = value; }
		}
		
		public long winCount {
			get { return ParseHelper.GetLong (parseUser, "winCount"); }
			set { parseUser ["winCount"] = value; }
		}
		
		public long pointBalance {
			get { return ParseHelper.GetLong (parseUser, "pointBalance"); }
			set { parseUser ["pointBalance"] = value; }
		}
		
		public int level {
			get { return ParseHelper.GetInteger (parseUser, "level"); }
			set { 
				// Values below 1 are dropped without notice: setting 0 or -3 leaves the stored
				// level unchanged.
				if (value < 1) {
					return;	
				}
				parseUser ["level"] = value; 
			}
		}
		
		public long exp {
			get { return ParseHelper.GetLong (parseUser, "exp"); }
			set { parseUser ["exp"] = value; }
		}
		
		public int betCoins {
			get { return ParseHelper.GetInteger (parseUser, "betCoins"); }
			set { parseUser ["betCoins"] = value; }
		}
		
		public int gender {
			get { return ParseHelper.GetInteger (parseUser, "gender"); }
			set { parseUser ["gender"] = value; }
		}
		
		public long paymentCount {
			get { return ParseHelper.GetLong (parseUser, "paymentCount"); }
			set { parseUser ["paymentCount"] = value; }
		}
		
		public long adViewCount {
			get { return ParseHelper.GetLong (parseUser, "adViewCount"); }
			set { parseUser ["adViewCount"] = value; }
		}
		
		public long watchFreeBonusCount {
			get { return ParseHelper.GetLong (parseUser, "watchFreeBonusCount"); }
			set { parseUser ["watchFreeBonusCount"] = value; }
		}
		
		public int countOfFreeBonus {
			get { return ParseHelper.GetInteger (parseUser, "countOfFreeBonus"); }
			set { parseUser ["countOfFreeBonus"] = value; }
		}
		
		public int characterID {
				get { 
					// Stored values below 1 read back as 1, while the setter stores any value as
					// given. Storing 0 reads back 1; storing 4 reads back 4.
					int id = ParseHelper.GetInteger(parseUser, "characterID");
					id = (id<1) ? 1 : id;
					return id;
				}
				set { parseUser ["characterID"] = value; }
		}
		
		public string appVersion {
			get { return ParseHelper.GetString (parseUser, "appVersion", string.Empty); }
			set { parseUser ["appVersion"] = value; }
		}
		
		public DateTime lastTimeBonusDT {
			get {
					// A missing key or null value gives DateTime.MinValue. Otherwise the value
					// goes through ToString and DateTime.Parse, both in the current culture, so
					// any sub-second part is lost.
					if (!parseUser.ContainsKey("lastTimeBonusDT") || parseUser["lastTimeBonusDT"] == null) {
						return DateTime.MinValue;	
					}
					return DateTime.Parse (parseUser ["lastTimeBonusDT"].ToString());
			}
			set { parseUser ["lastTimeBonusDT"] = value; }
		}
		
		public string deviceToken {
			get { return ParseHelper.GetString (parseUser, "deviceToken", string.Empty); }
			set { parseUser ["deviceToken"] = value; }
		}
		
		public string deviceType {
			get { return ParseHelper.GetString (parseUser, "deviceType", string.Empty); }
			set { parseUser ["deviceType"] = value; }
		}
		
		public string language {
			get { return ParseHelper.GetString (parseUser, "language", string.Empty); }
			set { parseUser ["language"] = value; }
		}
		
		public bool isSound {
			get { return ParseHelper.GetBool (parseUser, "isSound"); }
			set { 
				// The volume changes at once, before the flag is stored. The getter does not touch
				// AudioListener, so reading the flag does not apply it.
				if (value) {
					AudioListener.volume = 0.9f;
				} else {
					AudioListener.volume = 0f;
				}
				parseUser ["isSound"] = value; 
			}
		}
		
		public bool isNotify {
			get { return ParseHelper.GetBool (parseUser, "isNotify"); }
			set { parseUser ["isNotify"] = value; }
		}
		
		public bool isRegistBonus {
			get { return ParseHelper.GetBool (parseUser, "isRegistBonus"); }
			set { parseUser ["isRegistBonus"] = value; }
		}
		
		public bool isMaxBet {
			get { return ParseHelper.GetBool (parseUser, "isMaxBet"); }
			set { parseUser ["isMaxBet"] = value; }
		}
		
		public List<object> stagePaymentList {
				// Items come back untyped as object, and the setter replaces the whole list under
				// this key.
				get { return ParseHelper.GetList (parseUser, "stagePaymentList"); }
				set { parseUser ["stagePaymentList"] = value; }	
		}
		
		public override string ToString ()
		{
				// Builds its text from UserID, so it throws in the same cases as that getter.
				return string.Format ("[UserModel: UserID : {0}, UserCoins : {1}, UserLevel : {2}, User EXP : {3}", UserID, UserCoins, level, exp);
		}
		
}
