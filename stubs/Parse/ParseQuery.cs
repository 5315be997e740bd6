// Stand-in for the Parse SDK's ParseQuery: filters, sorts, limits and counts a class's rows in the in-process
// ParseServer. Each call returns a new query, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<Func<Dictionary<string, object>, bool>> constraints = new List<Func<Dictionary<string, object>, bool>>();
		readonly List<(string key, bool descending)> order = new List<(string, bool)>();
		/// <summary>
		/// -1 stands for no limit, so every matching row comes back. The Parse server returns at
		/// most 100 rows to a query that sets no limit.
		/// </summary>
		int limit = -1;

		public ParseQuery() : this(ParseObject.ClassNameOf(typeof(T)))
		{
		}

		internal ParseQuery(string className)
		{
			this.className = className;
		}

		/// <summary>Rows whose field equals the value; for an array field, rows whose array holds it.</summary>
		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			var wanted = Comparable(Encode(value));
			return With(query => query.constraints.Add(row => Field(row, key) is List<object> list && !(value is System.Collections.IList)
				? list.Any(item => Comparable(item).Equals(wanted))
				: Comparable(Field(row, key)).Equals(wanted)));
		}

		public ParseQuery<T> WhereGreaterThan(string key, object value)
		{
			return Where(key, value, order => order > 0);
		}

		public ParseQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
		{
			return Where(key, value, order => order >= 0);
		}

		public ParseQuery<T> WhereLessThanOrEqualTo(string key, object value)
		{
			return Where(key, value, order => order <= 0);
		}

		/// <summary>Sorts by the key, replacing an earlier order.</summary>
		public ParseQuery<T> OrderBy(string key)
		{
			return With(query => { query.order.Clear(); query.order.Add((key, false)); });
		}

		public ParseQuery<T> OrderByDescending(string key)
		{
			return With(query => { query.order.Clear(); query.order.Add((key, true)); });
		}

		public ParseQuery<T> Limit(int count)
		{
			return With(query => query.limit = count);
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			// Pointer fields of the found rows come back one level deep, with the pointed-to
			// object's fields filled in. Parse returns only their ids unless the query names those
			// keys with Include.
			return Task.FromResult<IEnumerable<T>>(Rows().Select(row => (T)ParseObject.FromRow(className, row, true)).ToList());
		}

		/// <summary>The first matching object; fails with ObjectNotFound when nothing matches.</summary>
		public Task<T> FirstAsync()
		{
			Dictionary<string, object> row = Rows().FirstOrDefault();
			if(row == null) return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
			return Task.FromResult((T)ParseObject.FromRow(className, row, true));
		}

		public Task<int> CountAsync()
		{
			return Task.FromResult(ParseServer.Table(className).Count(Matches));
		}

		ParseQuery<T> Where(string key, object value, Func<int, bool> accept)
		{
			var bound = Comparable(Encode(value));
			return With(query => query.constraints.Add(row => {
				var field = Comparable(Field(row, key));
				return field.kind == bound.kind && field.kind != Kind.None && accept(field.value.CompareTo(bound.value));
			}));
		}

		ParseQuery<T> With(Action<ParseQuery<T>> change)
		{
			var query = new ParseQuery<T>(className) { limit = limit };
			query.constraints.AddRange(constraints);
			query.order.AddRange(order);
			change(query);
			return query;
		}

		bool Matches(Dictionary<string, object> row)
		{
			return constraints.All(constraint => constraint(row));
		}

		IEnumerable<Dictionary<string, object>> Rows()
		{
			IEnumerable<Dictionary<string, object>> rows = ParseServer.Table(className).Where(Matches).ToList();
			foreach((string key, bool descending) in order)
			{
				Func<Dictionary<string, object>, (Kind, IComparable)> sortKey = row => Comparable(Field(row, key));
				rows = descending ? rows.OrderByDescending(sortKey) : rows.OrderBy(sortKey);
			}
			return limit >= 0 ? rows.Take(limit) : rows;
		}

		static object Encode(object value)
		{
			// A constraint names an object without saving it: an unsaved object matches nothing.
			if(value is ParseObject obj && obj.ObjectId == null) return new Dictionary<string, object> { { "__type", "Pointer" } };
			return ParseServer.Encode(value);
		}

		static object Field(Dictionary<string, object> row, string key)
		{
			if(!row.TryGetValue(key, out object value)) return null;
			if(key == "createdAt" || key == "updatedAt") return new Dictionary<string, object> { { "__type", "Date" }, { "iso", value } };
			return value;
		}

		enum Kind { None, Number, Text, Boolean, Date, Pointer, Other }

		/// <summary>A stored value as something to compare: values of one kind compare with each other.</summary>
		static (Kind kind, IComparable value) Comparable(object value)
		{
			switch(value)
			{
			case null:
				return (Kind.None, 0);
			case long number:
				return (Kind.Number, (double)number);
			case double number:
				return (Kind.Number, number);
			case string text:
				return (Kind.Text, text);
			case bool flag:
				return (Kind.Boolean, flag);
			case Dictionary<string, object> typed when typed.TryGetValue("__type", out object type) && (string)type == "Date":
				return (Kind.Date, ParseServer.Date(typed["iso"]));
			case Dictionary<string, object> typed when typed.TryGetValue("__type", out object type) && (string)type == "Pointer":
				return (Kind.Pointer, typed.TryGetValue("objectId", out object id) ? typed["className"] + "/" + id : string.Empty);
			default:
				return (Kind.Other, System.Text.Json.JsonSerializer.Serialize(value));
			}
		}
	}
}
