/*
 * Keeps cacheable items in one dictionary keyed by type name plus item key, so equal keys of
 * different types don't collide.
 */
using System;
using System.Collections.Generic;

namespace VALTEMEX.Business.Core
{
	/// <summary>
	/// The dictionary is static, so all instances share one process-wide cache guarded by a lock.
	/// </summary>
	public class MemoryCache : ICache
	{
		private static readonly IDictionary<string, ICacheable> Cacheables = new Dictionary<string, ICacheable>();

		public T GetCachedItem<T>(string key) where T : class, ICacheable
		{
			var fullKey = GetFullKey(typeof(T), key);
			lock (Cacheables)
			{
				if (Cacheables.ContainsKey(fullKey))
				{
					return (T) Cacheables[fullKey];
				}
			}
			return null;
		}

		public void AddItemToCache<T>(T item) where T : class, ICacheable
		{
			if (item == null)
				return;

			// The key uses the generic argument, not the item's runtime type, so fetch with the
			// same T used when adding.
			var fullKey = GetFullKey(typeof(T), item.Key);
			lock (Cacheables)
			{
				// Indexer assignment replaces any item already under this key instead of throwing.
				Cacheables[fullKey] = item;
			}
		}

		public void InvalidateCacheItem<T>(string key) where T : class, ICacheable
		{
			var fullKey = GetFullKey(typeof(T), key);
			lock (Cacheables)
			{
				if (Cacheables.ContainsKey(fullKey))
				{
					Cacheables.Remove(fullKey);
				}
			}
		}

		private static string GetFullKey(Type type, string postfix)
		{
			// Plain concatenation with no separator: type Order with key "5" gives "Order5".
			return type.Name + postfix;
		}
	}
}
