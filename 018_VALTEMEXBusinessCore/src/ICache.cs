/*
 * Type-scoped cache contract: items are stored under their own Key and fetched or removed by key.
 */
namespace VALTEMEX.Business.Core
{
	public interface ICache
	{
		T GetCachedItem<T>(string key) where T : class, ICacheable;
		void AddItemToCache<T>(T item) where T : class, ICacheable;
		void InvalidateCacheItem<T>(string key) where T : class, ICacheable;
	}
}
