/*
 * Decorator that shares one broker per manifest full name among concurrent callers and releases it
 * as soon as the last caller disposes it, with no time-based retention. GetBroker either creates
 * an entry through the decorated handler or increments the existing entry's count. The entry's
 * Disposed event then removes it from the dictionary. The dictionary and every entry's counter are
 * guarded by the same lock object.
 */
namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem
{
  using System;
  using System.Collections.Generic;

  using Castle.Core.Logging;

  using PRIRONOR.CertificatePrintouts.Common.Facade;
  using PRIRONOR.CertificatePrintouts.MetaInfo;
  using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

  public class LowMemPrintoutBridgeHandlerCacheDecorator : IPrintoutBridgeHandler
  {
    private readonly IPrintoutBridgeHandler _decoratedPrintoutBridgeHandler;

    private readonly object _syncObj = new object();

    /// <summary>
    /// Live entries keyed by manifest full name; reads and writes happen only under _syncObj.
    /// </summary>
    private readonly Dictionary<string, LowMemCacheEntry> _cachedEntries = new Dictionary<string, LowMemCacheEntry>();

    public ILogger Logger { get; set; } = NullLogger.Instance;

    public LowMemPrintoutBridgeHandlerCacheDecorator(IPrintoutBridgeHandler decoratedPrintoutBridgeHandler)
    {
      this._decoratedPrintoutBridgeHandler = decoratedPrintoutBridgeHandler ?? throw new ArgumentNullException(nameof(decoratedPrintoutBridgeHandler));
    }

    public IBridgeBroker GetBroker(PrintoutPackageInfo printoutDefinitionInfo, IDictionary<string, object> loggingProps)
    {
      if (printoutDefinitionInfo == null)
      {
        throw new ArgumentNullException(nameof(printoutDefinitionInfo));
      }

      var key = GetMemKey(printoutDefinitionInfo);

      lock (this._syncObj)
      {
        LowMemCacheEntry entry;
        // Lookup, creation and insertion happen under one lock, so two callers asking for the same
        // key never build two brokers. The decorated GetBroker call also runs inside that lock and
        // holds up other lookups while it runs.
        if (!this._cachedEntries.TryGetValue(key, out entry))
        {
          this.Logger.Debug($"LowMemPrintoutBridgeHandlerCacheDecorator :: Creating entry for broker with {key}");
          // Passing this decorator's lock lets the entry's increments and decrements serialize
          // with dictionary access.
          entry = new LowMemCacheEntry(this._decoratedPrintoutBridgeHandler.GetBroker(printoutDefinitionInfo, loggingProps), this._syncObj);
          entry.Disposed += this.CacheEntryOnDisposed;
          this._cachedEntries.Add(key, entry);
          this.Logger.Debug($"LowMemPrintoutBridgeHandlerCacheDecorator :: Entry for broker with {key} created");
        }
        else
        {
          this.Logger.Debug($"LowMemPrintoutBridgeHandlerCacheDecorator :: Entry for broker with {key} found. Used {entry.UsageCount} times already.");
          entry.IncreaseUsage();
        }

        // All callers of one key get the same instance and must each dispose it exactly once,
        // since each Dispose decrements the shared count.
        return entry.Broker;
      }
    }

    /// <summary>
    /// Raised from inside the entry's teardown, which already holds _syncObj on this thread, so the
    /// nested lock below re-enters rather than blocking.
    /// </summary>
    private void CacheEntryOnDisposed(object sender, EventArgs e)
    {
      var cachedEntry = sender as LowMemCacheEntry;
      if (cachedEntry == null)
      {
        return;
      }

      // The key is rebuilt from the broker's own package info, so that info must name the same
      // manifest the entry was stored under, or the wrong key (or none) is removed.
      var key = GetMemKey(cachedEntry.Broker.PrintoutPackageInfo);
      this.Logger.Debug($"LowMemPrintoutBridgeHandlerCacheDecorator :: Removing no longer used entry with {key}.");

      lock (this._syncObj)
      {
        this._cachedEntries.Remove(key);
      }
    }

    /// <summary>
    /// Only Manifest.FullName distinguishes entries, so two package infos with the same manifest
    /// full name share one broker; a null Manifest throws NullReferenceException.
    /// </summary>
    private static string GetMemKey(PrintoutPackageInfo printoutPackageInfo)
    {
      return printoutPackageInfo.Manifest.FullName;
    }
  }
}
