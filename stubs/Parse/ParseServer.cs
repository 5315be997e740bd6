// Stand-in for the Parse server: an in-process store. Its tables, one per class name, are seeded from the game's
// master data (data/parse/<ClassName>.json, an array of rows; data/parse/ParseConfig.json, the config values).
// The rows the game saves or deletes, and the signed-in user, are kept in parse-store.json under
// Application.persistentDataPath, so they survive a restart. Rows hold JSON values; dates and pointers to other
// objects take Parse's {"__type": ...} forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Parse
{
	public static class ParseServer
	{
		const string StoreFile = "parse-store.json";

		/// <summary>The master data folder; by default data/parse found upward from the program or the current folder.</summary>
		public static string seedDirectory;

		static string loadedFrom;
		static Dictionary<string, List<Dictionary<string, object>>> tables;
		static Dictionary<string, object> config;
		static Dictionary<string, List<Dictionary<string, object>>> written;
		static List<string> deleted;
		static string currentUserId;

		/// <summary>Drops what the store holds in memory: the next call loads it again from the master data and
		/// the saved file, as a new start of the server and the game would.</summary>
		public static void Restart()
		{
			loadedFrom = null;
		}

		internal static List<Dictionary<string, object>> Table(string className)
		{
			Load();
			if(!tables.TryGetValue(className, out List<Dictionary<string, object>> rows))
			{
				tables[className] = rows = new List<Dictionary<string, object>>();
			}
			return rows;
		}

		internal static Dictionary<string, object> Row(string className, string objectId)
		{
			return Table(className).Find(row => (string)row["objectId"] == objectId);
		}

		internal static Dictionary<string, object> Config()
		{
			Load();
			return config;
		}

		internal static string CurrentUserId
		{
			get { Load(); return currentUserId; }
			set { Load(); currentUserId = value; Write(); }
		}

		/// <summary>Writes the fields into the object's row, making the row if it is new; returns the row.</summary>
		internal static Dictionary<string, object> Save(string className, string objectId, IDictionary<string, object> fields)
		{
			Dictionary<string, object> row = objectId == null ? null : Row(className, objectId);
			string now = Iso(DateTime.UtcNow);
			if(row == null)
			{
				row = new Dictionary<string, object> { { "objectId", NewId() }, { "createdAt", now } };
				Table(className).Add(row);
			}
			foreach(KeyValuePair<string, object> field in fields) row[field.Key] = field.Value;
			row["updatedAt"] = now;

			if(!written.TryGetValue(className, out List<Dictionary<string, object>> rows)) written[className] = rows = new List<Dictionary<string, object>>();
			if(!rows.Contains(row)) rows.Add(row);
			Write();
			return row;
		}

		internal static void Delete(string className, string objectId)
		{
			Table(className).RemoveAll(row => (string)row["objectId"] == objectId);
			if(written.TryGetValue(className, out List<Dictionary<string, object>> rows)) rows.RemoveAll(row => (string)row["objectId"] == objectId);
			deleted.Add(className + "/" + objectId);
			Write();
		}

		/// <summary>A value as the store keeps it: numbers as long or double, dates and objects in their
		/// {"__type": ...} forms, lists and dictionaries of such values.</summary>
		internal static object Encode(object value)
		{
			switch(value)
			{
			case null:
			case string _:
			case bool _:
				return value;
			case DateTime date:
				return new Dictionary<string, object> { { "__type", "Date" }, { "iso", Iso(date) } };
			case ParseObject obj:
				if(obj.ObjectId == null) obj.SaveAsync().Wait();
				return new Dictionary<string, object> { { "__type", "Pointer" }, { "className", obj.ClassName }, { "objectId", obj.ObjectId } };
			case Enum _:
			case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _: case ulong _:
				return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			case float _: case double _: case decimal _:
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			case IDictionary dictionary:
				return dictionary.Keys.Cast<object>().ToDictionary(key => key.ToString(), key => Encode(dictionary[key]));
			case IEnumerable list:
				return list.Cast<object>().Select(Encode).ToList();
			default:
				throw new ArgumentException("Parse can't store a " + value.GetType().Name);
			}
		}

		/// <summary>A stored value as the game reads it; a pointer becomes its object, with its fields while
		/// expand is set.</summary>
		internal static object Decode(object value, bool expand)
		{
			switch(value)
			{
			case Dictionary<string, object> dictionary when dictionary.TryGetValue("__type", out object type):
				if((string)type == "Date") return Date(dictionary["iso"]);
				if((string)type != "Pointer") return dictionary;
				string className = (string)dictionary["className"];
				string objectId = (string)dictionary["objectId"];
				Dictionary<string, object> row = expand ? Row(className, objectId) : null;
				return ParseObject.FromRow(className, row ?? new Dictionary<string, object> { { "objectId", objectId } }, false);
			case Dictionary<string, object> dictionary:
				return dictionary.ToDictionary(field => field.Key, field => Decode(field.Value, expand));
			case List<object> list:
				return list.Select(item => Decode(item, expand)).ToList();
			default:
				return value;
			}
		}

		static string Iso(DateTime date)
		{
			return (date.Kind == DateTimeKind.Utc ? date : date.ToUniversalTime()).ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
		}

		internal static DateTime Date(object iso)
		{
			return DateTime.Parse((string)iso, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
		}

		static string NewId()
		{
			const string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			var random = new System.Random();
			return new string(Enumerable.Range(0, 10).Select(_ => letters[random.Next(letters.Length)]).ToArray());
		}

		static void Load()
		{
			string path = Path.Combine(Application.persistentDataPath, StoreFile);
			if(loadedFrom == path) return;
			loadedFrom = path;
			ParseUser.Forget();

			tables = new Dictionary<string, List<Dictionary<string, object>>>();
			config = new Dictionary<string, object>();
			written = new Dictionary<string, List<Dictionary<string, object>>>();
			deleted = new List<string>();
			currentUserId = null;

			string seed = seedDirectory ?? FindSeed();
			if(seed != null)
			{
				foreach(string file in Directory.GetFiles(seed, "*.json").OrderBy(file => file, StringComparer.Ordinal))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					object content = Facebook.MiniJSON.Json.Deserialize(File.ReadAllText(file));
					if(name == "ParseConfig")
					{
						config = (Dictionary<string, object>)content;
						continue;
					}
					var rows = ((List<object>)content).Cast<Dictionary<string, object>>().ToList();
					for(int i = 0; i < rows.Count; i++)
					{
						if(!rows[i].ContainsKey("objectId")) rows[i]["objectId"] = "s" + (i + 1).ToString("D9");
						if(!rows[i].ContainsKey("createdAt")) rows[i]["createdAt"] = "2015-01-01T00:00:00.000Z";
					}
					tables[name] = rows;
				}
			}

			if(!File.Exists(path)) return;
			var saved = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(File.ReadAllText(path));
			currentUserId = saved["currentUser"] as string;
			deleted = ((List<object>)saved["deleted"]).Cast<string>().ToList();
			foreach(string key in deleted)
			{
				string[] parts = key.Split('/');
				if(tables.TryGetValue(parts[0], out List<Dictionary<string, object>> rows)) rows.RemoveAll(row => (string)row["objectId"] == parts[1]);
			}
			foreach(KeyValuePair<string, object> table in (Dictionary<string, object>)saved["classes"])
			{
				List<Dictionary<string, object>> rows = Table(table.Key);
				written[table.Key] = ((List<object>)table.Value).Cast<Dictionary<string, object>>().ToList();
				foreach(Dictionary<string, object> row in written[table.Key])
				{
					int index = rows.FindIndex(seeded => (string)seeded["objectId"] == (string)row["objectId"]);
					if(index < 0) rows.Add(row);
					else rows[index] = row;
				}
			}
		}

		static void Write()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var saved = new Dictionary<string, object> { { "currentUser", currentUserId }, { "deleted", deleted }, { "classes", written } };
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(saved));
		}

		static string FindSeed()
		{
			foreach(string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
			{
				for(var folder = new DirectoryInfo(start); folder != null; folder = folder.Parent)
				{
					string candidate = Path.Combine(folder.FullName, "data", "parse");
					if(Directory.Exists(candidate)) return candidate;
				}
			}
			return null;
		}
	}
}
