/*
 * Null-tolerant accessors for the fields of a Parse ParseObject, plus helpers for logging and list
 * conversion. Each getter returns a fallback when the object is null, lacks the key, or stores
 * null there. Otherwise it casts the stored value or parses its string form, and a failed cast or
 * parse throws to the caller. GetInteger, GetLong and GetString can also be called as extension
 * methods.
 */
using System;
using System.Collections.Generic;

using Parse;

public static class ParseHelper
{

		public static void PrintKeyValue (ParseObject obj)
		{
				if (obj == null) {
						LogManager.D ("ParseHelper.PrintKeyValue, obj : null");

						return;
				}

				foreach (string key in obj.Keys) {

						// The try around each key keeps one failing value from stopping the rest
						// of the dump.
						try {
								LogManager.D (string.Format ("{0} : {1}", key, (obj [key] == null ? "null" : obj [key].ToString ())));
						} catch (Exception e) {
								LogManager.D (e.ToString ());
						}
				}
		}

		public static List<object> GetList (ParseObject parse, string key)
		{		
				// Missing data yields a new empty list. A stored value that is not a List<object>
				// makes the cast throw.
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {
						return new List<object> ();
				}
		
				return (List<object>)parse [key];
		}

		public static bool GetBool (ParseObject parse, string key)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {	
						return false;
				}
				return (bool)parse [key];
		}

		/// <summary>
		/// Missing data reads as 0.
		/// </summary>
		public static int GetInteger (this ParseObject parse, string key)
		{	
				return GetInteger (parse, key, 0);
		}

		public static int GetInteger (ParseObject parse, string key, int defaultValue)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {	
			
						return defaultValue;
				}
		
				// Parsing the string form accepts both stored numbers and numeric strings. A
				// stored 3.5 gives "3.5", which int.Parse rejects with an exception.
				return int.Parse (parse [key].ToString ());
		}

		public static long GetLong (this ParseObject parse, string key)
		{
				return GetLong (parse, key, 0);
		}
		
		public static long GetLong (ParseObject parse, string key, long defaultValue)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {	
			
						return defaultValue;
				}
		
				// Same rule as GetInteger, with the full long range.
				return long.Parse (parse [key].ToString ());
		}


		public static float GetFloat (ParseObject parse, string key, float defaultValue)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {	
						return defaultValue;
				}
		
				// ToString and float.Parse both use the current culture, so the round trip keeps
				// the decimal separator consistent.
				return float.Parse (parse [key].ToString ());
		}

		public static string GetString (this ParseObject parse, string key, string defaultValue)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {
						return defaultValue;
				}
		
				return parse [key].ToString ();
		}

		public static ParseObject GetParseObject (ParseObject parse, string key)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {
						// Missing data returns a new ParseObject in place of null. A stored value
						// of another type makes the cast throw.
						return new ParseObject (string.Empty);
				}
		
				return (ParseObject)parse [key];
		}

		/// <summary>
		/// Reads the id of the object linked under key. Any exception thrown while reading ObjectId
		/// yields string.Empty.
		/// </summary>
		public static string GetParseObjectID (ParseObject parse, string key)
		{
				ParseObject obj = GetParseObject (parse, key);

				try {
						return obj.ObjectId;
				} catch (Exception) {
						return string.Empty;
				}
		}

		public static DateTime GetDateTime (ParseObject parse, string key, DateTime defaultValue)
		{
				if (parse == null || !parse.Keys.Contains (key) || parse [key] == null) {
						LogManager.D ("GetDateTime not contains key");
						return defaultValue;
				}

				// The string form is parsed in the current culture, and text that cannot be parsed
				// throws.
				return DateTime.Parse (parse [key].ToString ());
		}

		/// <summary>
		/// Copies the sequence into a new list in enumeration order. The overloads below do the
		/// same for ParseUser and GiftModel.
		/// </summary>
		public static List<ParseObject> ConvertIEnumerableToList (IEnumerable<ParseObject> enumerable)
		{
				List<ParseObject> list = new List<ParseObject> ();

				foreach (ParseObject obj in enumerable) {		
						list.Add (obj);
				}

				return list;
		}

		public static List<ParseUser> ConvertIEnumerableToList (IEnumerable<ParseUser> enumerable)
		{
				List<ParseUser> list = new List<ParseUser> ();

				foreach (ParseUser obj in enumerable) {		
						list.Add (obj);
				}

				return list;
		}

		public static List<GiftModel> ConvertIEnumerableToList (IEnumerable<GiftModel> enumerable)
		{
				List<GiftModel> list = new List<GiftModel> ();
		
				foreach (GiftModel obj in enumerable) {		
						list.Add (obj);
				}
		
				return list;
		}
}
