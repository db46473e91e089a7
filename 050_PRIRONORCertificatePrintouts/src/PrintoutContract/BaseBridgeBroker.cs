/*
 * Base for brokers that host a printout package in its own AppDomain and reach it through a keeper
 * that subclasses create. Reinstall, which Initialize also uses, tears down any current keeper and
 * domain through Cleanup. It then creates a new domain rooted at the package folder and has the
 * subclass build its keeper inside it. Cleanup calls the subclass's BridgeKeeperCleanup before
 * unloading the domain, and the volatile IsDisposed flag, guarded by DisposeLockObj, makes that
 * teardown run once per installation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Serilog.Core.Enrichers;
using PRIRONOR.CertificatePrintouts.Bridge.Logger;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.PrintoutContract
{
    public abstract class BaseBridgeBroker : IBridgeBroker
    {
        private volatile bool _isDisposed;
        private AppDomain _appDomain;

        protected BaseBridgeBroker(PrintoutPackageInfo printoutDefinitionInfo) =>
            PrintoutPackageInfo = printoutDefinitionInfo ?? throw new ArgumentNullException(nameof(printoutDefinitionInfo));

        public PrintoutPackageInfo PrintoutPackageInfo { get; }

        public IAdditionalDependencyProvider AdditionalDependencyProvider { get; set; }
            = NullAdditionalDependencyProvider.Instance;


        protected object DisposeLockObj { get; } = new object();

        public ILoggerFactory LoggerFactory { get; set; } = new NullLogFactory();

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public abstract Task<CertificatePrintoutGenerationResult> GeneratePrintout(
                MetaInfo.CertificateStore storageType,
                string dataPath,
                Stream pdfStream,
                string certificate,
                string language,
                IDictionary<string, object> additionalData,
                IContractPrintoutUserIdentity userIdentity,
                string culture,
                CancellationToken cancellationToken);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose does any work: the finalizer passes false and returns at once,
        /// so the domain is unloaded only through Dispose or Reinstall.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || IsDisposed)
                return;
            Cleanup();
            IsDisposed = true;
        }

        ~BaseBridgeBroker()
        {
            Dispose(false);
        }

        /// <summary>
        /// Picks the logger to hand to the other domain. With at least one logging property and a
        /// Serilog logger, it enriches that logger with one property per entry. Otherwise it asks
        /// the factory for a logger named "PRINT." followed by the manifest's full name, falling
        /// back to NullLogger when there is no factory or it returns null.
        /// </summary>
        protected virtual ILogger CreateCrossDomainLogger(IDictionary<string, object> loggingProps)
        {
            ILogger logger;

            var serilogLogger = Logger as global::Serilog.ILogger;
            // A null loggingProps makes the lifted comparison null > 0 false, so it takes the
            // factory branch, as an empty dictionary does.
            if (loggingProps?.Count > 0 && serilogLogger != null)
            {
                logger = new PrintoutLogger(serilogLogger.ForContext(loggingProps.Select(p => new PropertyEnricher(p.Key, p.Value))));
            }
            else
            {
                logger =
                      LoggerFactory?.Create("PRINT." + PrintoutPackageInfo.Manifest.FullName) ??
                      NullLogger.Instance;
            }
            // An object passed across an AppDomain boundary must be serializable or a
            // MarshalByRefObject, so any other logger is wrapped in the cross-domain decorator.
            return logger.GetType().IsSerializable || logger is MarshalByRefObject ? logger : new CrossDomainLoggerDecorator(logger);
        }

        /// <summary>
        /// Called right after the new domain exists; subclasses build and initialize their keeper
        /// inside it.
        /// </summary>
        protected abstract void CreateBridgeKeeperFor(AppDomain domain, IDictionary<string, object> loggingProps);

        protected abstract void BridgeKeeperCleanup();

        public virtual void Initialize(IDictionary<string, object> loggingProps) =>
            Reinstall(loggingProps);

        public void Reinstall(IDictionary<string, object> loggingProps)
        {
            Logger.Info($"{nameof(BaseBridgeBroker)} :: Reinstalling bridge broker");

            try
            {
                // On the first call IsDisposed is still false, so Cleanup runs even with no domain
                // yet; DropAppDomain then skips the null domain.
                Cleanup();
                var setup = new AppDomainSetup
                {
                    ApplicationBase = PrintoutPackageInfo.PackageFolderPath,
                    LoaderOptimization = LoaderOptimization.MultiDomainHost
                };

                CreateAndInitializeAppDomain(PrintoutPackageInfo.Manifest.FullName, setup, loggingProps);
            }
            finally
            {
                // Cleanup leaves IsDisposed set, so it is cleared here to let GeneratePrintout and
                // later cleanups proceed; this also happens when creating the domain threw.
                IsDisposed = false;
            }
        }

        protected virtual void CreateAndInitializeAppDomain(string name, AppDomainSetup setup, IDictionary<string, object> loggingProps)
        {
            // The new domain receives a copy of the current domain's evidence.
            var evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
            _appDomain = AppDomain.CreateDomain(PrintoutPackageInfo.Manifest.FullName, evidence, setup);
            CreateBridgeKeeperFor(_appDomain, loggingProps);
        }

        protected void Cleanup()
        {
            if (IsDisposed)
                return;

            // Double-checked: the unlocked test skips the lock in the usual case, and the second
            // test stops two threads from both tearing down.
            lock (DisposeLockObj)
            {
                if (IsDisposed)
                    return;

                // Set before teardown starts, so concurrent GeneratePrintout calls see the broker
                // as disposed while the domain is being unloaded.
                IsDisposed = true;
                Logger.Info($"{nameof(BaseBridgeBroker)} :: Cleaning up bridge broker");
                BridgeKeeperCleanup();

                Logger.Info($"{nameof(BaseBridgeBroker)} :: Cleaning up app-domain");
                try
                {
                    DropAppDomain();
                }
                catch (Exception e)
                {
                    // Unload failures are logged and swallowed so that the domain reference below
                    // is still cleared.
                    Logger.Error($"{nameof(BaseBridgeBroker)} :: Error unloading app-domain", e);
                }

                _appDomain = null;
            }
        }

        protected virtual void DropAppDomain()
        {
            if (_appDomain == null)
                return;

            AppDomain.Unload(_appDomain);

            GC.Collect();
        }

        protected bool IsDisposed
        {
            get => _isDisposed;
            set => _isDisposed = value;
        }
    }
}
