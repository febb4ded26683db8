// Stand-in for the game's Parse server: one JSON file that every player on this machine shares, seeded from seed.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Parse.Internal
{
	/// <summary>
	/// The store file holds { "config": {key: value}, "classes": { className: { objectId: row } } }. A row keeps its fields
	/// under their Parse field names, as the REST API writes them: dates {"__type":"Date","iso":...}, links
	/// {"__type":"Pointer","className":...,"objectId":...}, plus objectId, createdAt and updatedAt.
	/// </summary>
	internal static class ParseStore
	{
		static readonly object gate = new object();
		static readonly object settingsGate = new object();
		static Db held;
		static JObject seed;

		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

		internal static string DataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PARSE_DATA");
				return !string.IsNullOrEmpty(path) ? path
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chef-parse", "parse-data.json");
			}
		}

		/// <summary>Runs action on the store, under a lock that holds across threads and processes; writes the file back if it changed.</summary>
		internal static T Access<T>(Func<Db, T> action)
		{
			lock (gate)
			{
				if (held != null) return action(held);
				string path = Path.GetFullPath(DataPath);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (LockFile(path + ".lock"))
				{
					var db = new Db(File.Exists(path) ? ParseJson(File.ReadAllText(path)) : null);
					held = db;
					try
					{
						T result = action(db);
						if (db.Changed)
						{
							File.WriteAllText(path + ".tmp", db.Root.ToString(Formatting.Indented));
							File.Move(path + ".tmp", path, true);
						}
						return result;
					}
					finally
					{
						held = null;
					}
				}
			}
		}

		static FileStream LockFile(string path)
		{
			while (true)
			{
				try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
				catch (IOException) { Thread.Sleep(10); }
			}
		}

		internal static JObject ParseJson(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return null;
			using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
				return JObject.Load(reader);
		}

		/// <summary>seed.json: beside the Parse assembly, else stubs/Parse/seed.json in the current directory or one above it.</summary>
		internal static JObject Seed
		{
			get
			{
				if (seed != null) return seed;
				var candidates = new List<string> { Path.Combine(Path.GetDirectoryName(typeof(ParseStore).Assembly.Location) ?? ".", "seed.json") };
				for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
					candidates.Add(Path.Combine(dir.FullName, "stubs", "Parse", "seed.json"));
				string found = candidates.FirstOrDefault(File.Exists);
				if (found == null) UnityEngine.Debug.LogWarning("Parse: no seed.json found, the server starts empty.");
				return seed = (found != null ? ParseJson(File.ReadAllText(found)) : null) ?? new JObject();
			}
		}

		#region Settings (Parse.settings in persistentDataPath: this device's current user and last fetched config)

		static string SettingsPath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "Parse.settings"); }
		}

		internal static JObject ReadSettings()
		{
			lock (settingsGate)
				return (File.Exists(SettingsPath) ? ParseJson(File.ReadAllText(SettingsPath)) : null) ?? new JObject();
		}

		internal static void WriteSettings(string key, JToken value)
		{
			lock (settingsGate)
			{
				var settings = ReadSettings();
				if (value == null) settings.Remove(key);
				else settings[key] = value.DeepClone();
				Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
				File.WriteAllText(SettingsPath, settings.ToString(Formatting.Indented));
			}
		}

		#endregion

		#region Values

		internal static JToken Encode(object value)
		{
			if (value == null) return JValue.CreateNull();
			if (value is JToken token) return token.DeepClone();
			if (value is ParseObject obj) return new JObject { ["__type"] = "Pointer", ["className"] = obj.ClassName, ["objectId"] = obj.ObjectId };
			if (value is ParseACL acl) return acl.json.DeepClone();
			if (value is DateTime date) return new JObject { ["__type"] = "Date", ["iso"] = Time(date) };
			if (value is string) return new JValue(value);
			if (value is IDictionary dictionary)
			{
				var result = new JObject();
				foreach (DictionaryEntry entry in dictionary) result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Encode(entry.Value);
				return result;
			}
			if (value is IEnumerable list) return new JArray(list.Cast<object>().Select(Encode));
			return JToken.FromObject(value);
		}

		/// <summary>Turns stored JSON into the type a property asks for; lists come back as List&lt;T&gt;, dates as UTC DateTime.</summary>
		internal static object Decode(JToken token, Type type)
		{
			if (token == null || token.Type == JTokenType.Null)
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(object)) return Plain(token);
			var obj = token as JObject;
			if (obj != null && (string)obj["__type"] == "Date") return ReadTime(obj["iso"]).Value;
			if (target == typeof(DateTime) && token.Type == JTokenType.String) return ReadTime(token).Value;
			Type element = ListElement(target);
			if (token is JArray array && element != null)
			{
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (var item in array) list.Add(Decode(item, element));
				if (!target.IsArray) return list;
				var result = Array.CreateInstance(element, list.Count);
				list.CopyTo(result, 0);
				return result;
			}
			return token.ToObject(target, serializer);
		}

		static Type ListElement(Type type)
		{
			if (type.IsArray) return type.GetElementType();
			if (!type.IsGenericType) return null;
			var definition = type.GetGenericTypeDefinition();
			return definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>)
				|| definition == typeof(IEnumerable<>) || definition == typeof(IReadOnlyList<>) ? type.GetGenericArguments()[0] : null;
		}

		/// <summary>JSON as the SDK hands out untyped values: objects as dictionaries, arrays as lists.</summary>
		static object Plain(JToken token)
		{
			switch (token)
			{
				case JObject obj when (string)obj["__type"] == "Date":
					return ReadTime(obj["iso"]).Value;
				case JObject obj:
					return obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JArray array:
					return array.Select(Plain).ToList();
				default:
					return ((JValue)token).Value;
			}
		}

		internal static string Time(DateTime time)
		{
			if (time.Kind == DateTimeKind.Local) time = time.ToUniversalTime();
			return time.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
		}

		internal static DateTime? ReadTime(JToken token)
		{
			if (token == null || token.Type == JTokenType.Null) return null;
			return DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		/// <summary>Equality as the server compares a stored field with a query value: numbers and text by their written form, arrays by any element.</summary>
		internal static bool Matches(JToken stored, JToken wanted)
		{
			stored = stored ?? JValue.CreateNull();
			if (JToken.DeepEquals(stored, wanted)) return true;
			if (stored is JArray array) return array.Any(item => Matches(item, wanted));
			return stored is JValue a && wanted is JValue b && a.Value != null && b.Value != null
				&& Convert.ToString(a.Value, CultureInfo.InvariantCulture) == Convert.ToString(b.Value, CultureInfo.InvariantCulture);
		}

		internal static string NewId(int length = 10)
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			var id = new StringBuilder();
			for (int i = 0; i < length; i++) id.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
			return id.ToString();
		}

		internal static string Hash(string password)
		{
			// Passwords are stored as an unsalted SHA-256 hex digest of their UTF-8 bytes, so the
			// same password always gives the same stored value; Parse Server stores a bcrypt hash
			// instead.
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
		}

		internal static JObject WithoutPassword(JObject row)
		{
			var copy = (JObject)row.DeepClone();
			copy.Remove("password");
			return copy;
		}

		/// <summary>Builds an object from a row; pointer fields named in includes come back whole, others as objects holding only their id.</summary>
		internal static ParseObject FromRow(string className, JObject row, Db db, ICollection<string> includes, Type fallback)
		{
			var obj = ParseObject.Create(className, fallback);
			obj.Fill(row, (field, pointer) =>
			{
				string linkedClass = (string)pointer["className"];
				// A dotted include path such as "a.b" never matches a field name here, and the
				// included row is built with no includes of its own, so linked objects come back
				// whole one level deep only; Parse Server follows dotted include paths to further
				// levels.
				JObject linked = db != null && includes != null && includes.Contains(field) ? db.Row(linkedClass, (string)pointer["objectId"]) : null;
				if (linked != null) return FromRow(linkedClass, linked, db, null, null);
				var shell = ParseObject.Create(linkedClass, null);
				shell.ObjectId = (string)pointer["objectId"];
				return shell;
			});
			return obj;
		}

		#endregion
	}

	/// <summary>The store's contents for the length of one Access call.</summary>
	internal sealed class Db
	{
		internal readonly JObject Root;
		internal bool Changed;

		internal Db(JObject root)
		{
			Root = root ?? new JObject();
			Changed = root == null;
			if (!(Root["config"] is JObject)) Root["config"] = new JObject();
			if (!(Root["classes"] is JObject)) Root["classes"] = new JObject();
			ApplySeed();
		}

		internal JObject Config
		{
			get { return (JObject)Root["config"]; }
		}

		JObject Classes
		{
			get { return (JObject)Root["classes"]; }
		}

		/// <summary>The seed fills what the store lacks: config keys it has not got, and classes that have no rows yet.</summary>
		void ApplySeed()
		{
			var seed = ParseStore.Seed;
			if (seed["config"] is JObject config)
			{
				foreach (var entry in config.Properties().Where(p => Config[p.Name] == null))
				{
					Config[entry.Name] = entry.Value.DeepClone();
					Changed = true;
				}
			}
			if (!(seed["classes"] is JObject classes)) return;
			foreach (var seeded in classes.Properties().Where(p => p.Value is JArray && p.Value.HasValues && !Rows(p.Name).Any()))
			{
				string now = ParseStore.Time(DateTime.UtcNow);
				foreach (var row in seeded.Value.OfType<JObject>().Select(r => (JObject)r.DeepClone()))
				{
					if (row["objectId"] == null) row["objectId"] = ParseStore.NewId();
					if (row["createdAt"] == null) row["createdAt"] = now;
					if (row["updatedAt"] == null) row["updatedAt"] = now;
					Class(seeded.Name)[(string)row["objectId"]] = row;
				}
				Changed = true;
			}
		}

		JObject Class(string className)
		{
			if (!(Classes[className] is JObject rows)) Classes[className] = rows = new JObject();
			return rows;
		}

		internal IEnumerable<JObject> Rows(string className)
		{
			return Classes[className] is JObject rows ? rows.Properties().Select(p => p.Value).OfType<JObject>() : Enumerable.Empty<JObject>();
		}

		internal JObject Row(string className, string objectId)
		{
			return objectId == null ? null : (Classes[className] as JObject)?[objectId] as JObject;
		}

		internal ParseObject Materialize(string className, JObject row, ICollection<string> includes, Type fallback)
		{
			return ParseStore.FromRow(className, row, this, includes, fallback);
		}

		/// <summary>A device whose saved session no longer exists on the server (the store was reset) is refused, as the server does.</summary>
		internal void CheckSession()
		{
			var user = ParseUser.CurrentUser;
			if (user == null || user.SessionToken == null) return;
			var row = Row("_User", user.ObjectId);
			if (row == null || (string)row["sessionToken"] != user.SessionToken)
				throw new ParseException(ParseException.ErrorCode.InvalidSessionToken, "Invalid session token");
		}

		/// <summary>Saves the changes that ParseObject.Changes took, in their order; returns the last one's row.</summary>
		internal JObject Save(List<KeyValuePair<ParseObject, List<KeyValuePair<string, object>>>> changes)
		{
			JObject row = null;
			foreach (var change in changes) row = Save(change.Key, change.Value);
			return row;
		}

		JObject Save(ParseObject obj, List<KeyValuePair<string, object>> fields)
		{
			if (string.IsNullOrEmpty(obj.ClassName))
				throw new ParseException(ParseException.ErrorCode.InvalidClassName, "Object has no class name: " + obj.GetType().Name);

			DateTime now = DateTime.UtcNow;
			JObject row;
			if (obj.ObjectId == null)
			{
				row = new JObject { ["objectId"] = ParseStore.NewId(), ["createdAt"] = ParseStore.Time(now) };
				Class(obj.ClassName)[(string)row["objectId"]] = row;
				obj.ObjectId = (string)row["objectId"];
				obj.CreatedAt = ParseStore.ReadTime(row["createdAt"]);
			}
			else
			{
				row = Row(obj.ClassName, obj.ObjectId);
				if (row == null || !CanWrite(obj.ClassName, row))
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found.");
			}

			foreach (var field in fields) row[field.Key] = ParseStore.Encode(field.Value);
			var user = obj as ParseUser;
			if (user != null && user.password != null)
			{
				row["password"] = ParseStore.Hash(user.password);
				user.password = null;
			}
			if (user != null && user.SessionToken != null && row["sessionToken"] == null) row["sessionToken"] = user.SessionToken;
			row["updatedAt"] = ParseStore.Time(now);
			obj.UpdatedAt = ParseStore.ReadTime(row["updatedAt"]);
			Changed = true;

			if (user != null && user == ParseUser.CurrentUser) ParseUser.SetCurrent(user, row);
			return row;
		}

		/// <summary>Write access as the ACL gives it; a user row without an ACL only to that user.</summary>
		bool CanWrite(string className, JObject row)
		{
			string userId = ParseUser.CurrentUser?.ObjectId;
			var acl = row["ACL"] as JObject;
			if (acl == null) return className != "_User" || (string)row["objectId"] == userId;
			// Only the public "*" entry and the current user's id are checked, so a "role:" entry
			// in the ACL grants nothing here, unlike Parse Server, which also gives write access
			// through the roles a user belongs to.
			return ParseACL.Allows(acl, "*", "write") || (userId != null && ParseACL.Allows(acl, userId, "write"));
		}
	}
}
