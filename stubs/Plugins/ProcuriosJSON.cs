// Stand-in for Procurios.Public.JSON (the game's extended copy): NameValueCollection2Json, handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace Procurios.Public
{
	public static class JSON
	{
		/// <summary>The collection as a JSON object of its keys and (comma-joined) values.</summary>
		public static string NameValueCollection2Json(NameValueCollection data)
		{
			var values = new Dictionary<string, string>();
			if (data != null)
				foreach (string key in data.AllKeys) values[key ?? string.Empty] = data[key];
			return JsonConvert.SerializeObject(values);
		}
	}
}
