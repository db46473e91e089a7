using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using PRIRONOR.Certificates.Metadata;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// The LowMem bridge cache shares one broker per package among its users.
    /// </summary>
    public class BridgeCacheTests
    {
        private sealed class Broker : IBridgeBroker
        {
            public Action OnDispose;

            public PrintoutPackageInfo PrintoutPackageInfo { get; set; }

            public void Dispose() => OnDispose?.Invoke();

            public Task<CertificatePrintoutGenerationResult> GeneratePrintout(CertificateStore storageType, string dataPath, Stream pdfStream, string certificate, string language, IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity, string culture, CancellationToken cancellationToken) => throw new NotSupportedException();

            public void Initialize(IDictionary<string, object> loggingProps) { }

            public void Reinstall(IDictionary<string, object> loggingProps) { }
        }

        private sealed class Handler : IPrintoutBridgeHandler
        {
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

            public override ILogger CreateChildLogger(string loggerName) => this;

            protected override void Log(LoggerLevel loggerLevel, string loggerName, string message, Exception exception)
            {
                if (message.Contains(" found."))
                    Found.Set();
            }
        }

        [Fact]
        public void Last_dispose_racing_a_get_of_the_same_package_does_not_deadlock()
        {
            var manifest = new PrintoutManifest("Cal-Pkg", new[] { new CertificateInfo("CAL", new[] { CertificateLanguage.ENU }) },
                new SignificantVersion(2, 2, 0), new SignificantVersion(1, 2, 0), new SignificantVersion(1, 0, 3), "Printout.dll", CertificateStore.Xml);
            var info = new PrintoutPackageInfo(manifest, "Cal-Pkg");
            var inner = new Handler();
            var logger = new FoundLogger();
            var cache = new LowMemPrintoutBridgeHandlerCacheDecorator(inner) { Logger = logger };

            var shared = cache.GetBroker(info, null);
            Task getter = null;
            // While the last release drops the broker, another thread asks for the same package.
            inner.Created[0].OnDispose = () =>
            {
                getter = Task.Run(() => cache.GetBroker(info, null));
                logger.Found.Wait(1000);
            };
            var disposer = Task.Run(() => shared.Dispose());

            Assert.True(disposer.Wait(5000) && getter.Wait(5000));
        }
    }
}
