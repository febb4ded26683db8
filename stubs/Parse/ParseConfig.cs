// Stand-in for the Parse SDK: ParseConfig, the server's config values (from the store's "config"), the last fetch kept in Parse.settings.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Parse.Internal;

namespace Parse
{
	public class ParseConfig
	{
		static readonly object currentLock = new object();
		static ParseConfig current;

		readonly JObject values;

		ParseConfig(JObject values)
		{
			this.values = values ?? new JObject();
		}

		/// <summary>The config last fetched on this device, without a server call; empty if none was ever fetched.</summary>
		public static ParseConfig CurrentConfig
		{
			get
			{
				lock (currentLock)
					return current ?? (current = new ParseConfig(ParseStore.ReadSettings()["currentConfig"] as JObject));
			}
		}

		public static Task<ParseConfig> GetAsync()
		{
			return Task.Run(() =>
			{
				var config = new ParseConfig(ParseStore.Access(db => (JObject)db.Config.DeepClone()));
				lock (currentLock)
				{
					current = config;
					ParseStore.WriteSettings("currentConfig", config.values);
				}
				return config;
			});
		}

		/// <summary>False when the key is missing or its value cannot be read as a T.</summary>
		public bool TryGetValue<T>(string key, out T result)
		{
			JToken token;
			if (values.TryGetValue(key, out token))
			{
				try
				{
					result = (T)ParseStore.Decode(token, typeof(T));
					return true;
				}
				catch (System.Exception)
				{
				}
			}
			result = default(T);
			return false;
		}
	}
}
