/*
 * Reference count for one shared broker in the low-memory cache. It wraps the broker in a
 * LowMemCachedBridgeBrokerDecorator and counts each Dispose of that wrapper as one released user.
 * When the count reaches zero, it unhooks, drops the wrapper and raises Disposed so that the
 * owning cache can forget it.
 */
namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem
{
  using System;

  public class LowMemCacheEntry
  {
    private readonly LowMemCachedBridgeBrokerDecorator _cachedBridgeBroker;

    /// <summary>
    /// Starts at 1 because the entry is created on behalf of its first caller.
    /// </summary>
    public int UsageCount { get; private set; } = 1;

    public event EventHandler Disposed;

    // The handler's lock, so a release and a lookup take the same lock and cannot wait on each other.
    private readonly object _syncObj;

    public LowMemCacheEntry(IBridgeBroker broker, object syncObj)
    {
      if (broker == null)
      {
        throw new ArgumentNullException(nameof(broker));
      }

      this._syncObj = syncObj;
      this._cachedBridgeBroker = new LowMemCachedBridgeBrokerDecorator(broker);
      // Every caller receives this same wrapper, so each Dispose call from any caller raises
      // Disposing once.
      this._cachedBridgeBroker.Disposing += this.BrokerOnDisposing;
    }

    public IBridgeBroker Broker => this._cachedBridgeBroker;

    public void IncreaseUsage()
    {
      lock (this._syncObj)
      {
        this.UsageCount++;
      }
    }

    private void BrokerOnDisposing(object sender, EventArgs e)
    {
      lock (this._syncObj)
      {
        // For example, with two users the count is 2: the first release leaves 1 and returns, and
        // the second reaches 0 and tears the entry down.
        this.UsageCount--;
        if (this.UsageCount > 0)
        {
          return;
        }

        this._cachedBridgeBroker.Disposing -= this.BrokerOnDisposing;
        this._cachedBridgeBroker.Drop();
        // This runs while the lock is still held; the handler's removal takes the same lock again
        // on this thread, which the reentrant monitor allows.
        this.Disposed?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
