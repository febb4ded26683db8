// Stand-in for the Parse SDK's ParseCloud together with the game's two cloud functions, sendMessage and fetchMessageCount.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Parse.Internal;

namespace Parse
{
	public static class ParseCloud
	{
		/// <summary>The parameters are encoded now, on the calling thread, as the SDK does; the function runs behind.</summary>
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			var sent = parameters == null ? null : (JObject)ParseStore.Encode(parameters);
			return Task.Run(() =>
			{
				JToken result = ParseStore.Access(db =>
				{
					db.CheckSession();
					switch (name)
					{
						case "sendMessage": return SendMessage(db, sent);
						case "fetchMessageCount": return FetchMessageCount(db, sent);
						default: throw new ParseException(ParseException.ErrorCode.ScriptFailed, "Invalid function: \"" + name + "\"");
					}
				});
				return (T)ParseStore.Decode(result, typeof(T));
			});
		}

		/// <summary>Rows of parameters["Class"] whose parameters["Key"] field equals parameters["Value"] (or one of its values).</summary>
		static IEnumerable<JObject> Recipients(Db db, JObject parameters)
		{
			JToken value = Parameter(parameters, "Value");
			var wanted = value is JArray values ? values.ToList() : new List<JToken> { value };
			string key = (string)Parameter(parameters, "Key");
			return db.Rows((string)Parameter(parameters, "Class")).Where(row => wanted.Any(w => ParseStore.Matches(row[key], w))).ToList();
		}

		/// <summary>The Messages row that a user row links to in its "messages" field.</summary>
		static JObject MessagesOf(Db db, JObject user)
		{
			var pointer = user["messages"] as JObject;
			return pointer == null ? null : db.Row((string)pointer["className"], (string)pointer["objectId"]);
		}

		/// <summary>Adds the message to each recipient's unread list; answers how many received it.</summary>
		static JToken SendMessage(Db db, JObject parameters)
		{
			string message = (string)Parameter(parameters, "Message");
			int delivered = 0;
			foreach (var messages in Recipients(db, parameters).Select(user => MessagesOf(db, user)).Where(m => m != null))
			{
				if (!(messages["unread"] is JArray unread)) messages["unread"] = unread = new JArray();
				unread.Add(message);
				messages["updatedAt"] = ParseStore.Time(System.DateTime.UtcNow);
				delivered++;
			}
			db.Changed |= delivered > 0;
			return delivered;
		}

		/// <summary>How many unread messages the first matching user has.</summary>
		static JToken FetchMessageCount(Db db, JObject parameters)
		{
			JObject user = Recipients(db, parameters).FirstOrDefault();
			if (user == null) throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "User not found.");
			return (MessagesOf(db, user)?["unread"] as JArray)?.Count ?? 0;
		}

		static JToken Parameter(JObject parameters, string key)
		{
			JToken value = null;
			if (parameters == null || !parameters.TryGetValue(key, out value))
				throw new ParseException(ParseException.ErrorCode.ScriptFailed, "Missing parameter: " + key);
			return value;
		}
	}
}
