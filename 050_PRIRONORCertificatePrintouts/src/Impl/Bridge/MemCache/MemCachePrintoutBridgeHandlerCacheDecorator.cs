namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.MemCache
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Globalization;
  using System.Runtime.Caching;

  using Castle.Core.Logging;

  using PRIRONOR.CertificatePrintouts.Config;
  using PRIRONOR.CertificatePrintouts.MetaInfo;

  /// <summary>
  /// Keeps one broker per manifest full name in a private MemoryCache. An entry stays while it is
  /// requested at least once per sliding window, and it is dropped when it has left the cache and
  /// its last user has disposed it.
  /// </summary>
  public sealed class MemCachePrintoutBridgeHandlerCacheDecorator : IPrintoutBridgeHandler, IDisposable
  {
    private static readonly TimeSpan DefaultCacheDuration = new TimeSpan(0, 2, 0);

    private readonly IPrintoutBridgeHandler _decoratedBridgeHandler;

    private readonly MemoryCache _cache;

    private readonly CacheItemPolicy _cachePolicy;

    public ILogger Logger { get; set; } = NullLogger.Instance;

    public MemCachePrintoutBridgeHandlerCacheDecorator(IPrintoutBridgeHandler decoratedBridgeHandler, IPrintoutDefinitionSettings printoutsSettings)
    {
      this._decoratedBridgeHandler = decoratedBridgeHandler ?? throw new ArgumentNullException(nameof(decoratedBridgeHandler));

      // Limits are 50% of physical memory or 1500 MB, checked every 10 seconds, using the setting
      // names MemoryCache reads from this collection.
      var config = new NameValueCollection(3);
      config.Add("physicalMemoryLimitPercentage", Convert.ToString(50, CultureInfo.InvariantCulture));
      config.Add("pollingInterval", Convert.ToString("00:00:10", CultureInfo.InvariantCulture));
      config.Add("cacheMemoryLimitMegabytes", Convert.ToString("1500", CultureInfo.InvariantCulture));

      this._cache = new MemoryCache("BridgeHandlerCache", config);
      // Every entry shares this policy, so all get the same sliding expiration: the configured
      // duration, or two minutes when the settings or the value is null.
      this._cachePolicy = new CacheItemPolicy
        {
          SlidingExpiration = printoutsSettings?.CacheDuration ?? DefaultCacheDuration,
          RemovedCallback = this.OnCacheEntryRemoved
        };
    }

    private readonly object _lockObj = new object();

    public IBridgeBroker GetBroker(PrintoutPackageInfo printoutDefinitionInfo, IDictionary<string, object> loggingProps)
    {
      if (printoutDefinitionInfo == null)
      {
        throw new ArgumentNullException(nameof(printoutDefinitionInfo));
      }

      var key = GetMemKey(printoutDefinitionInfo);
      this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: Trying to find a cached bridge handler {key}");

      // The first read skips the lock on hits, and the second read under the lock stops two
      // threads from creating a broker for the same key. A found broker is counted as used until
      // its caller disposes it; one dropped since the read counts as not found.
      var broker = this._cache[key] as MemCachedBridgeBrokerDecorator;
      if (broker == null || !broker.IncreaseUsage())
      {
        this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: Cached bridge handler {key} not found. Creating.");
        lock (this._lockObj)
        {
          broker = this._cache[key] as MemCachedBridgeBrokerDecorator;
          if (broker == null || !broker.IncreaseUsage())
          {
            // The inner handler runs inside the lock, so a slow creation holds up misses for every
            // key.
            broker = new MemCachedBridgeBrokerDecorator(this._decoratedBridgeHandler.GetBroker(printoutDefinitionInfo, loggingProps));
            this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: Adding bridge handler {key} to cache. Cache duration {this._cachePolicy.SlidingExpiration} ");
            this._cache.Add(key, broker, this._cachePolicy);
          }
        }
      }
      else
      {
        this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: Cached bridge handler {key} found");
      }

      return broker;
    }

    private void OnCacheEntryRemoved(CacheEntryRemovedArguments arguments)
    {
      if (arguments == null)
      {
        return;
      }

      if (this.Logger.IsDebugEnabled)
      {
        this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: removing handler {arguments.CacheItem.Key} from cache. Reason: {arguments.RemovedReason}");
      }

      // A broker still in use is dropped by its last user's Dispose instead.
      var broker = arguments.CacheItem.Value as MemCachedBridgeBrokerDecorator;
      if (broker != null)
      {
        broker.Remove();
        if (this.Logger.IsDebugEnabled)
        {
          this.Logger.Debug($"MemCachePrintoutBridgeHandlerCacheDecorator :: Handler {arguments.CacheItem.Key} cleaned up");
        }
      }

      arguments.Source.Contains(arguments.CacheItem.Key);
    }

    /// <summary>
    /// Two package infos with the same manifest full name share one broker. A null Manifest throws
    /// NullReferenceException here.
    /// </summary>
    private static string GetMemKey(PrintoutPackageInfo printoutPackageInfo)
    {
      return printoutPackageInfo.Manifest.FullName;
    }

    public void Dispose()
    {
      this._cache?.Dispose();
    }
  }
}
