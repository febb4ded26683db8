/*
 * Memoizes a creator function per key: Get reads the dictionary without locking, while AddValue
 * copies it under the lock, adds the value and swaps the reference in, so a reader never sees a
 * dictionary while it is being changed.
 */
namespace Newtonsoft.Json.Utilities
{
	using System;
	using System.Collections.Generic;

	internal class ThreadSafeStore<TKey, TValue>
	{
		private Dictionary<TKey, TValue> _store;
		private readonly object _lock = new object();
		private readonly Func<TKey, TValue> _creator;

		public ThreadSafeStore(Func<TKey, TValue> creator)
		{
			if (creator == null)
				throw new ArgumentNullException(nameof(creator));

			_creator = creator;
		}

		public TValue Get(TKey key)
		{
			if (_store == null)
				return AddValue(key);

			TValue value;
			if (!_store.TryGetValue(key, out value))
				return AddValue(key);

			return value;
		}

		private TValue AddValue(TKey key)
		{
			// Creation runs outside the lock, so two threads may both create a value for one key;
			// the first one stored wins.
			var value = _creator(key);

			lock (_lock)
			{
				if (_store == null)
				{
					var firstStore = new Dictionary<TKey, TValue>();
					firstStore[key] = value;
					_store = firstStore;
				}
				else
				{
					// double check locking
					TValue check;
					if (_store.TryGetValue(key, out check))
						return check;

					var newStore = new Dictionary<TKey, TValue>(_store);
					newStore[key] = value;

					_store = newStore;
				}

				return value;
			}
		}
	}
}
