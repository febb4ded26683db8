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

		/// <summary>As the SDK does, what is saved is taken now, on the calling thread, which may change the fields' lists straight
		/// after; only the store's work runs behind. A failed save leaves what it took to be saved again.</summary>
		public Task SaveAsync()
		{
			var changes = Changes();
			return Task.Run(() => ParseStore.Access(db =>
			{
				try
				{
					db.CheckSession();
					return db.Save(changes);
				}
				catch
				{
					foreach (var change in changes) change.Key.Unsaved(change.Value);
					throw;
				}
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

		/// <summary>The changed fields (every field for a new object) of this object and of each linked object that is new or
		/// changed, linked ones first so their pointers have ids when saved; values encoded as they are now, linked objects kept
		/// as objects. The fields count as unchanged from here on.</summary>
		internal List<KeyValuePair<ParseObject, List<KeyValuePair<string, object>>>> Changes(HashSet<ParseObject> visited = null)
		{
			var all = new List<KeyValuePair<ParseObject, List<KeyValuePair<string, object>>>>();
			visited = visited ?? new HashSet<ParseObject>(ReferenceEqualityComparer.Instance);
			if (!visited.Add(this)) return all;
			List<ParseObject> children;
			lock (mutex) children = data.Values.OfType<ParseObject>().ToList();
			foreach (var child in children) all.AddRange(child.Changes(visited));
			lock (mutex)
			{
				if (ObjectId != null && dirty.Count == 0) return all;
				var fields = data.Where(kv => ObjectId == null || dirty.Contains(kv.Key))
					.Select(kv => new KeyValuePair<string, object>(kv.Key, kv.Value is ParseObject ? kv.Value : ParseStore.Encode(kv.Value)));
				all.Add(new KeyValuePair<ParseObject, List<KeyValuePair<string, object>>>(this, fields.ToList()));
				dirty.Clear();
			}
			return all;
		}

		/// <summary>Marks these fields changed again.</summary>
		internal void Unsaved(List<KeyValuePair<string, object>> fields)
		{
			lock (mutex) dirty.UnionWith(fields.Select(kv => kv.Key));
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
