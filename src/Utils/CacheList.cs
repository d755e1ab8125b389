using System.Collections;
using System.Collections.Generic;

namespace BelreLio.Utils
{
	/// <summary>
	/// A lazy cache of values by key. A single value is fetched through SingleValue the first time
	/// its key is asked for; the whole list is fetched through ValueList when all values, the count,
	/// the enumeration or ContainsKey of a key not cached yet need it. UpdateCache empties the cache,
	/// so the next access fetches again.
	/// </summary>
	public class CacheList<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		#region Delegates

		/// <summary>
		/// Fetches the value of one key.
		/// </summary>
		public delegate TValue SingleValue(TKey key);

		/// <summary>
		/// Fetches all values with their keys.
		/// </summary>
		public delegate Dictionary<TKey, TValue> ValueList();

		#endregion

		#region Attributes

		private SingleValue singleValue;
		private ValueList valueList;
		private Dictionary<TKey, TValue> cache = new Dictionary<TKey, TValue>();
		private bool complete = false;

		#endregion

		#region Constructor

		public CacheList(SingleValue singleValue, ValueList valueList)
		{
			this.singleValue = singleValue;
			this.valueList = valueList;
		}

		#endregion

		#region General Members

		/// <summary>
		/// Returns the cached value of the key; a key not cached yet is fetched and kept, unless it
		/// gives null.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				TValue value;
				if (!cache.TryGetValue(key, out value))
				{
					value = singleValue(key);
					if (value != null)
						cache[key] = value;
				}
				return value;
			}
		}

		/// <summary>
		/// All values, after the whole list has been fetched.
		/// </summary>
		public ICollection<TValue> Values
		{
			get
			{
				LoadAll();
				return cache.Values;
			}
		}

		/// <summary>
		/// The number of values, after the whole list has been fetched.
		/// </summary>
		public int Count
		{
			get
			{
				LoadAll();
				return cache.Count;
			}
		}

		/// <summary>
		/// True if the key is cached or is in the whole list.
		/// </summary>
		public bool ContainsKey(TKey key)
		{
			if (cache.ContainsKey(key))
			{
				return true;
			}
			LoadAll();
			return cache.ContainsKey(key);
		}

		/// <summary>
		/// Empties the cache; the next access fetches the values again. The dictionary that
		/// ValueList returned is dropped, not cleared, as it may belong to the caller.
		/// </summary>
		public void UpdateCache()
		{
			cache = new Dictionary<TKey, TValue>();
			complete = false;
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			LoadAll();
			return cache.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Fetches the whole list once and keeps it as the cache. Values already cached one by one
		/// stay the ones returned for their keys.
		/// </summary>
		private void LoadAll()
		{
			if (!complete)
			{
				Dictionary<TKey, TValue> all = valueList();
				foreach (KeyValuePair<TKey, TValue> cached in cache)
				{
					if (all.ContainsKey(cached.Key))
					{
						all[cached.Key] = cached.Value;
					}
				}
				cache = all;
				complete = true;
			}
		}

		#endregion
	}
}
