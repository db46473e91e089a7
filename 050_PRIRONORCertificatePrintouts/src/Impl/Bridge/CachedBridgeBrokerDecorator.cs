/*
 * Forwards every broker call to a wrapped broker so that subclasses can add cache behaviour around
 * it. Disposing the decorator only runs the virtual Dispose(bool) hook, which does nothing here.
 * Drop is what disposes the wrapped broker, and subclasses decide when Drop is reached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Impl.Bridge
{
    public abstract class CachedBridgeBrokerDecorator : IBridgeBroker
	{
		protected IBridgeBroker DecoratedBridgeBroker { get; }
			
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This hook is empty, so disposing the decorator leaves the wrapped broker running. A
		/// subclass overrides it to call Drop once the broker may really go.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{

		}

		protected CachedBridgeBrokerDecorator(IBridgeBroker decoratedBridgeBroker)
		{
			DecoratedBridgeBroker = decoratedBridgeBroker;
		}

		public PrintoutPackageInfo PrintoutPackageInfo => DecoratedBridgeBroker.PrintoutPackageInfo;

		public async Task<CertificatePrintoutGenerationResult> GeneratePrintout(CertificateStore storageType, string dataPath, System.IO.Stream pdfStream, string certificate, string language, System.Collections.Generic.IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity, string culture, CancellationToken cancellationToken)
		{
			return await DecoratedBridgeBroker.GeneratePrintout(storageType, dataPath, pdfStream, certificate, language, additionalData, userIdentity, culture, cancellationToken).ConfigureAwait(false);
		}
		public void Initialize(System.Collections.Generic.IDictionary<string, object> loggingProps)
		{
			DecoratedBridgeBroker.Initialize(loggingProps);
		}
		public void Reinstall(System.Collections.Generic.IDictionary<string, object> loggingProps)
		{
			DecoratedBridgeBroker.Reinstall(loggingProps);
		}
		/// <summary>
		/// Unlike Dispose on this decorator, Drop disposes the wrapped broker itself, so its
		/// lifetime ends here.
		/// </summary>
		public void Drop()
		{
			DecoratedBridgeBroker.Dispose();
		}
	}
}
