// Stand-in for the Parse SDK: ParseACL, who may read and write an object (kept as the REST API's ACL JSON).
using Newtonsoft.Json.Linq;

namespace Parse
{
	public class ParseACL
	{
		internal readonly JObject json;

		internal ParseACL(JObject json)
		{
			this.json = json;
		}

		/// <summary>The owner may read and write; everyone else nothing until the public flags are set.</summary>
		public ParseACL(ParseUser owner) : this(new JObject())
		{
			json[owner.ObjectId] = new JObject { ["read"] = true, ["write"] = true };
		}

		public bool PublicReadAccess
		{
			get { return Allows(json, "*", "read"); }
			set { Set("*", "read", value); }
		}

		public bool PublicWriteAccess
		{
			get { return Allows(json, "*", "write"); }
			set { Set("*", "write", value); }
		}

		internal static bool Allows(JObject acl, string who, string access)
		{
			return (bool?)acl[who]?[access] == true;
		}

		void Set(string who, string access, bool value)
		{
			var entry = json[who] as JObject ?? new JObject();
			if (value) entry[access] = true;
			else entry.Remove(access);
			if (entry.HasValues) json[who] = entry;
			else json.Remove(who);
		}
	}
}
