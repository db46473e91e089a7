/*
 * Tests the LowMem and MemCache decorators around an IPrintoutBridgeHandler. Handler records each
 * broker it creates, and each Broker runs its OnDispose hook when disposed, so a test can see when
 * the cache really releases a broker and can act at that moment. FoundLogger turns one debug
 * message into an event, which lets the first test line up a second GetBroker with a release in
 * progress. The second test relies on the one-second cache duration in Settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Config;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem;
using PRIRONOR.CertificatePrintouts.Impl.Bridge.MemCache;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using PRIRONOR.Certificates.Metadata;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// The LowMem and MemCache bridge caches share one broker per package among its users.
    /// </summary>
    public class BridgeCacheTests
    {
        /// <summary>
        /// Only disposal and PrintoutPackageInfo are used. GeneratePrintout throws, so any test
        /// that reaches it fails.
        /// </summary>
        private sealed class Broker : IBridgeBroker
        {
            /// <summary>
            /// Set after creation; while it is null, Dispose does nothing.
            /// </summary>
            public Action OnDispose;

            public PrintoutPackageInfo PrintoutPackageInfo { get; set; }

            public void Dispose() => OnDispose?.Invoke();

            public Task<CertificatePrintoutGenerationResult> GeneratePrintout(CertificateStore storageType, string dataPath, Stream pdfStream, string certificate, string language, IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity, string culture, CancellationToken cancellationToken) => throw new NotSupportedException();

            public void Initialize(IDictionary<string, object> loggingProps) { }

            public void Reinstall(IDictionary<string, object> loggingProps) { }
        }

        private sealed class Handler : IPrintoutBridgeHandler
        {
            /// <summary>
            /// Kept in creation order, so Created[0] is the first broker the cache asked for.
            /// </summary>
            public readonly List<Broker> Created = new List<Broker>();

            public IBridgeBroker GetBroker(PrintoutPackageInfo printoutDefinitionInfo, IDictionary<string, object> loggingProps)
            {
                var broker = new Broker { PrintoutPackageInfo = printoutDefinitionInfo };
                Created.Add(broker);
                return broker;
            }
        }

        /// <summary>Signals when GetBroker, inside its lock, has found an existing entry.</summary>
        private sealed class FoundLogger : LevelFilteredLogger
        {
            public readonly ManualResetEventSlim Found = new ManualResetEventSlim();

            public FoundLogger() : base(LoggerLevel.Debug) { }

            /// <summary>
            /// Returns itself, so any child logger the cache makes signals the same event.
            /// </summary>
            public override ILogger CreateChildLogger(string loggerName) => this;

            protected override void Log(LoggerLevel loggerLevel, string loggerName, string message, Exception exception)
            {
                // Any other message is dropped.
                if (message.Contains(" found."))
                    Found.Set();
            }
        }

        private sealed class Settings : IPrintoutDefinitionSettings
        {
            /// <summary>
            /// Caching is on with a one-second duration, which the second test waits past.
            /// </summary>
            public bool? CacheEnabled => true;

            public TimeSpan? CacheDuration => TimeSpan.FromSeconds(1);
        }

        private static PrintoutPackageInfo CalPackage()
        {
            var manifest = new PrintoutManifest("Cal-Pkg", new[] { new CertificateInfo("CAL", new[] { CertificateLanguage.ENU }) },
                new SignificantVersion(2, 2, 0), new SignificantVersion(1, 2, 0), new SignificantVersion(1, 0, 3), "Printout.dll", CertificateStore.Xml);
            // Each call builds a new info for the same Cal-Pkg package.
            return new PrintoutPackageInfo(manifest, "Cal-Pkg");
        }

        [Fact]
        public void Last_dispose_racing_a_get_of_the_same_package_does_not_deadlock()
        {
            var info = CalPackage();
            var inner = new Handler();
            var logger = new FoundLogger();
            var cache = new LowMemPrintoutBridgeHandlerCacheDecorator(inner) { Logger = logger };

            // The only user of this broker, so disposing it is the last release.
            var shared = cache.GetBroker(info, null);
            Task getter = null;
            // While the last release drops the broker, another thread asks for the same package.
            inner.Created[0].OnDispose = () =>
            {
                // Inside the inner dispose, a second GetBroker starts while this thread waits up
                // to 1 second for the cache to log that it found the entry.
                getter = Task.Run(() => cache.GetBroker(info, null));
                logger.Found.Wait(1000);
            };
            // Dispose runs on its own task, so a hang shows up as a failed wait instead of a stuck
            // test.
            var disposer = Task.Run(() => shared.Dispose());

            // getter is assigned inside OnDispose, and && reads it only after disposer has
            // finished. Both tasks ending within 5 seconds shows that neither blocks the other.
            Assert.True(disposer.Wait(5000) && getter.Wait(5000));
        }

        [Fact]
        public void A_broker_that_expires_from_the_memory_cache_while_in_use_is_disposed_by_its_last_user()
        {
            var inner = new Handler();
            using (var cache = new MemCachePrintoutBridgeHandlerCacheDecorator(inner, new Settings()))
            {
                // This user holds the first broker across the expiry.
                var inUse = cache.GetBroker(CalPackage(), null);
                var disposed = false;
                inner.Created[0].OnDispose = () => disposed = true;

                // The next read past the sliding window removes the entry and gets a new broker.
                Thread.Sleep(1500);
                // 1.5 seconds is past the 1-second window, so this read creates a second broker.
                // Disposing that one leaves the first untouched.
                cache.GetBroker(CalPackage(), null).Dispose();
                Assert.Equal(2, inner.Created.Count);
                // The expired broker stays alive while inUse still holds it.
                Assert.False(disposed);

                inUse.Dispose();
                // The last user's dispose releases it.
                Assert.True(disposed);
            }
        }
    }
}
