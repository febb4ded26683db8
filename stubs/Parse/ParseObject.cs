// Stand-in for the Parse SDK: ParseObject, its subclass registry and the class/field name attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Parse.Internal;

namespace Parse
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ParseClassNameAttribute : Attribute
	{
		public ParseClassNameAttribute(string className) { ClassName = className; }
		public string ClassName { get; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ParseFieldNameAttribute : Attribute
	{
		public ParseFieldNameAttribute(string fieldName) { FieldName = fieldName; }
		public string FieldName { get; }
	}

	/// <summary>A row of a server class: fields by name, the keys changed since the last save, and its id and times.</summary>
	public class ParseObject
	{
		static readonly ConcurrentDictionary<string, Type> subclasses = new ConcurrentDictionary<string, Type>();
		static readonly ConcurrentDictionary<Type, Dictionary<string, string>> fieldNames = new ConcurrentDictionary<Type, Dictionary<string, string>>();

		readonly object mutex = new object();
		readonly Dictionary<string, object> data = new Dictionary<string, object>();
		readonly HashSet<string> dirty = new HashSet<string>();

		public ParseObject()
		{
			ClassName = ClassNameOf(GetType());
		}

		internal string ClassName { get; set; }
		public string ObjectId { get; set; }
		public DateTime? CreatedAt { get; internal set; }
		public DateTime? UpdatedAt { get; internal set; }

		public ParseACL ACL
		{
			get { return GetField<ParseACL>("ACL"); }
			set { SetField("ACL", value); }
		}

		public static void RegisterSubclass<T>() where T : ParseObject, new()
		{
			string className = ClassNameOf(typeof(T));
			subclasses[className] = typeof(T);
			if (className == "_User") ParseUser.Reload(typeof(T));
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		public Task SaveAsync()
		{
			return Task.Run(() => ParseStore.Access(db =>
			{
				db.CheckSession();
				db.Save(this);
				return 0;
			}));
		}

		protected T GetProperty<T>([CallerMemberName] string propertyName = null)
		{
			return GetField<T>(FieldFor(propertyName));
		}

		protected void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
		{
			SetField(FieldFor(propertyName), value);
		}

		internal T GetField<T>(string key)
		{
			lock (mutex)
			{
				object value;
				if (!data.TryGetValue(key, out value) || value == null) return default(T);
				if (value is T) return (T)value;
				// Values read from the store stay JSON until a property asks for them as its own type.
				T converted = (T)ParseStore.Decode(value as JToken ?? ParseStore.Encode(value), typeof(T));
				data[key] = converted;
				return converted;
			}
		}

		internal void SetField(string key, object value)
		{
			lock (mutex)
			{
				data[key] = value;
				dirty.Add(key);
			}
		}

		/// <summary>The linked objects held in fields, saved before this one so their pointers have ids.</summary>
		internal List<ParseObject> Children()
		{
			lock (mutex) return data.Values.OfType<ParseObject>().ToList();
		}

		internal bool IsDirty
		{
			get { lock (mutex) return dirty.Count > 0; }
		}

		/// <summary>Hands over the changed fields (every field for a new object) and forgets that they changed.</summary>
		internal List<KeyValuePair<string, object>> TakeChanges()
		{
			lock (mutex)
			{
				var changes = data.Where(kv => ObjectId == null || dirty.Contains(kv.Key)).ToList();
				dirty.Clear();
				return changes;
			}
		}

		/// <summary>Fills the object from a stored row; pointer fields arrive already resolved by the caller.</summary>
		internal void Fill(JObject row, Func<string, JObject, ParseObject> resolvePointer)
		{
			lock (mutex)
			{
				ObjectId = (string)row["objectId"];
				CreatedAt = ParseStore.ReadTime(row["createdAt"]);
				UpdatedAt = ParseStore.ReadTime(row["updatedAt"]);
				foreach (var field in row.Properties())
				{
					switch (field.Name)
					{
						case "objectId": case "createdAt": case "updatedAt": case "password": case "sessionToken":
							continue;
						case "ACL":
							data["ACL"] = field.Value is JObject acl ? new ParseACL((JObject)acl.DeepClone()) : null;
							break;
						default:
							var pointer = field.Value as JObject;
							data[field.Name] = pointer != null && (string)pointer["__type"] == "Pointer"
								? resolvePointer(field.Name, pointer)
								: field.Value;
							break;
					}
					dirty.Remove(field.Name);
				}
			}
		}

		/// <summary>Makes an object of the class registered under className, else of fallback (or a plain ParseObject).</summary>
		internal static ParseObject Create(string className, Type fallback)
		{
			Type type;
			if (!subclasses.TryGetValue(className, out type))
			{
				type = fallback != null && !fallback.IsAbstract ? fallback : className == "_User" ? typeof(ParseUser) : typeof(ParseObject);
			}
			var obj = (ParseObject)Activator.CreateInstance(type);
			obj.ClassName = className;
			return obj;
		}

		static string ClassNameOf(Type type)
		{
			var attribute = type.GetCustomAttribute<ParseClassNameAttribute>(true);
			if (attribute != null) return attribute.ClassName;
			return typeof(ParseUser).IsAssignableFrom(type) ? "_User" : null;
		}

		/// <summary>A property's stored field is the name its [ParseFieldName] gives, else the property's own name.</summary>
		string FieldFor(string propertyName)
		{
			var names = fieldNames.GetOrAdd(GetType(), type =>
			{
				var map = new Dictionary<string, string>();
				foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var attribute = property.GetCustomAttribute<ParseFieldNameAttribute>(true);
					if (attribute != null) map[property.Name] = attribute.FieldName;
				}
				return map;
			});
			string fieldName;
			return names.TryGetValue(propertyName, out fieldName) ? fieldName : propertyName;
		}
	}
}
