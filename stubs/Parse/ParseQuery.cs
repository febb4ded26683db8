// Stand-in for the Parse SDK: ParseQuery, answered from the shared store on a worker thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Parse.Internal;

namespace Parse
{
	/// <summary>Each Where/Include/Limit call returns a new query, leaving this one as it was.</summary>
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<Func<JObject, bool>> conditions = new List<Func<JObject, bool>>();
		readonly List<string> includes = new List<string>();
		int limit = 100;

		public ParseQuery(string className)
		{
			this.className = className;
		}

		ParseQuery<T> With(Action<ParseQuery<T>> change)
		{
			var query = new ParseQuery<T>(className) { limit = limit };
			query.conditions.AddRange(conditions);
			query.includes.AddRange(includes);
			change(query);
			return query;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			JToken wanted = ParseStore.Encode(value);
			return With(q => q.conditions.Add(row => ParseStore.Matches(row[key], wanted)));
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			List<JToken> wanted = values.Select(value => ParseStore.Encode(value)).ToList();
			return With(q => q.conditions.Add(row => wanted.Any(w => ParseStore.Matches(row[key], w))));
		}

		public ParseQuery<T> WhereExists(string key)
		{
			return With(q => q.conditions.Add(row => row[key] != null && row[key].Type != JTokenType.Null));
		}

		/// <summary>The linked object in this field comes back whole instead of as an id only.</summary>
		public ParseQuery<T> Include(string key)
		{
			return With(q => q.includes.Add(key));
		}

		public ParseQuery<T> Limit(int count)
		{
			return With(q => q.limit = count);
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			return Task.Run(() => ParseStore.Access(db => (IEnumerable<T>)Find(db, limit)));
		}

		/// <summary>Fails with ObjectNotFound when nothing matches.</summary>
		public Task<T> FirstAsync()
		{
			return Task.Run(() => ParseStore.Access(db =>
			{
				T first = Find(db, 1).FirstOrDefault();
				if (first == null) throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query.");
				return first;
			}));
		}

		public Task<int> CountAsync()
		{
			return Task.Run(() => ParseStore.Access(db =>
			{
				db.CheckSession();
				return Matching(db).Count();
			}));
		}

		IEnumerable<JObject> Matching(Db db)
		{
			// Unlike the SDK, which sends the constraints to the server, this stub tests each
			// condition in memory against every row of the class and keeps the rows in the store's
			// own order.
			return db.Rows(className).Where(row => conditions.All(condition => condition(row)));
		}

		List<T> Find(Db db, int count)
		{
			db.CheckSession();
			return Matching(db).Take(count).Select(row => (T)db.Materialize(className, row, includes, typeof(T))).ToList();
		}
	}
}
