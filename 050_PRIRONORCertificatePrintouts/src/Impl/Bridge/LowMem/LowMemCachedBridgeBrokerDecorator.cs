/*
 * Cached broker wrapper that tells its owner when it is disposed. After the base Dispose has run,
 * and only on explicit disposal rather than the finalizer path, it raises Disposing, which
 * LowMemCacheEntry uses to count releases.
 */
namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem
{
  using System;

  using Castle.Core.Logging;

  using PRIRONOR.CertificatePrintouts.Common.Facade;
  using PRIRONOR.CertificatePrintouts.Config;
  using PRIRONOR.CertificatePrintouts.MetaInfo;
  using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

  public sealed class LowMemCachedBridgeBrokerDecorator : CachedBridgeBrokerDecorator
  {
    public event EventHandler Disposing;

    public LowMemCachedBridgeBrokerDecorator(IBridgeBroker decoratedBridgeBroker) : base(decoratedBridgeBroker)
    {
    }

    protected override void Dispose(bool disposing)
    {
      // The base disposal runs first, so handlers of Disposing see the wrapper after the base
      // cleanup.
      base.Dispose(disposing);
      if (!disposing)
      {
        return;
      }

      this.Disposing?.Invoke(this, EventArgs.Empty);
    }
  }
}
