// Stand-in for the Parse SDK's ParseObject: a class name, an id and a dictionary of fields, saved to and read
// from the in-process ParseServer. Subclasses marked [ParseClassName] map their properties to fields through
// [ParseFieldName], and queries create rows of their class as that subclass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Parse
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ParseClassNameAttribute : Attribute
	{
		public ParseClassNameAttribute(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class ParseFieldNameAttribute : Attribute
	{
		public ParseFieldNameAttribute(string fieldName)
		{
			FieldName = fieldName;
		}

		public string FieldName { get; private set; }
	}

	public class ParseObject : IEnumerable<KeyValuePair<string, object>>
	{
		static readonly Dictionary<string, Type> subclasses = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string), string> fieldNames = new Dictionary<(Type, string), string>();
		static int scannedAssemblies;

		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly HashSet<string> changed = new HashSet<string>();

		protected ParseObject()
		{
			ClassName = ClassNameOf(GetType());
		}

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }

		public string ObjectId { get; set; }

		public DateTime? CreatedAt { get; private set; }

		public DateTime? UpdatedAt { get; private set; }

		/// <summary>A field's value; reading a field the object doesn't have throws KeyNotFoundException.</summary>
		public object this[string key]
		{
			get { return fields[key]; }
			set
			{
				fields[key] = value;
				changed.Add(key);
			}
		}

		public ICollection<string> Keys
		{
			get { return fields.Keys; }
		}

		public bool ContainsKey(string key)
		{
			return fields.ContainsKey(key);
		}

		/// <summary>A field's value as T: stored numbers convert to any number type, lists to List&lt;object&gt;.</summary>
		public T Get<T>(string key)
		{
			return ConvertTo<T>(this[key]);
		}

		protected T GetProperty<T>(string propertyName)
		{
			return fields.TryGetValue(FieldName(propertyName), out object value) ? ConvertTo<T>(value) : default(T);
		}

		protected void SetProperty<T>(T value, string propertyName)
		{
			this[FieldName(propertyName)] = value;
		}

		/// <summary>Saves the changed fields (all of them for a new object), and first any new object that a
		/// field points to.</summary>
		public Task SaveAsync()
		{
			// This runs at once against the in-process store and returns a task that has already
			// finished or failed, where the SDK returns a pending task for a network call.
			try
			{
				var values = (ObjectId == null ? fields.Keys : (IEnumerable<string>)changed).ToDictionary(key => key, key => ParseServer.Encode(fields[key]));
				Saving(values);
				Dictionary<string, object> row = ParseServer.Save(ClassName, ObjectId, values);
				if(row == null) throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found for update.");
				ObjectId = (string)row["objectId"];
				CreatedAt = ParseServer.Date(row["createdAt"]);
				UpdatedAt = ParseServer.Date(row["updatedAt"]);
				changed.Clear();
				return Task.CompletedTask;
			}
			catch(Exception e)
			{
				return Task.FromException(Failure(e));
			}
		}

		public Task DeleteAsync()
		{
			if(ObjectId != null) ParseServer.Delete(ClassName, ObjectId);
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return fields.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal virtual void Saving(Dictionary<string, object> values)
		{
		}

		internal static Exception Failure(Exception e)
		{
			if(e is AggregateException aggregate) e = aggregate.InnerException;
			return e as ParseException ?? new ParseException(ParseException.ErrorCode.OtherCause, e.Message, e);
		}

		/// <summary>An object made from a stored row, as its class's subclass where there is one.</summary>
		internal static ParseObject FromRow(string className, Dictionary<string, object> row, bool expand)
		{
			Type type = SubclassOf(className);
			ParseObject obj = type == null ? new ParseObject(className) : (ParseObject)Activator.CreateInstance(type, true);
			obj.ClassName = className;
			obj.ObjectId = (string)row["objectId"];
			foreach(KeyValuePair<string, object> field in row)
			{
				switch(field.Key)
				{
				case "objectId":
				case "password":
					break;
				case "createdAt":
					obj.CreatedAt = ParseServer.Date(field.Value);
					break;
				case "updatedAt":
					obj.UpdatedAt = ParseServer.Date(field.Value);
					break;
				default:
					obj.fields[field.Key] = ParseServer.Decode(field.Value, expand);
					break;
				}
			}
			return obj;
		}

		internal static T ConvertTo<T>(object value)
		{
			if(value is T same) return same;
			if(value == null) return default(T);

			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if(target.IsEnum) return (T)Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if(value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			if(value is IList list && target.IsAssignableFrom(typeof(List<object>))) return (T)(object)list.Cast<object>().ToList();
			return (T)value;
		}

		internal static string ClassNameOf(Type type)
		{
			var attribute = type.GetCustomAttribute<ParseClassNameAttribute>();
			if(attribute == null) throw new ArgumentException(type.Name + " has no ParseClassName.");
			return attribute.ClassName;
		}

		/// <summary>
		/// Subclasses are found by scanning every loaded assembly for [ParseClassName], and
		/// rescanning only when the number of assemblies has changed. The SDK knows only the
		/// subclasses passed to ParseObject.RegisterSubclass and makes plain ParseObjects for every
		/// other class.
		/// </summary>
		static Type SubclassOf(string className)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if(!subclasses.ContainsKey(className) && assemblies.Length != scannedAssemblies)
			{
				scannedAssemblies = assemblies.Length;
				foreach(Type type in assemblies.SelectMany(Types).Where(type => typeof(ParseObject).IsAssignableFrom(type)))
				{
					var attribute = type.GetCustomAttribute<ParseClassNameAttribute>(false);
					if(attribute != null && (!subclasses.ContainsKey(attribute.ClassName) || type.IsSubclassOf(subclasses[attribute.ClassName]))) subclasses[attribute.ClassName] = type;
				}
			}
			return subclasses.TryGetValue(className, out Type subclass) ? subclass : null;
		}

		static IEnumerable<Type> Types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch(ReflectionTypeLoadException e)
			{
				return e.Types.Where(type => type != null);
			}
		}

		string FieldName(string propertyName)
		{
			Type type = GetType();
			if(!fieldNames.TryGetValue((type, propertyName), out string fieldName))
			{
				PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				var attribute = property == null ? null : property.GetCustomAttribute<ParseFieldNameAttribute>();
				fieldNames[(type, propertyName)] = fieldName = attribute == null ? propertyName : attribute.FieldName;
			}
			return fieldName;
		}
	}
}
