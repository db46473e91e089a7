/*
 * Broker for version 4 packages. It works like the version 3 broker, but it accepts any
 * certificate store type and forwards that type to the facade. Generation checks disposal and
 * inputs, then calls a BridgeKeeperFacade in the package's AppDomain synchronously.
 * CreateBridgeKeeperFor, which the base class calls after creating the domain, loads the facade
 * into that domain, hands it the entry assembly path and extra assemblies, initializes it and
 * registers extra services. BridgeKeeperCleanup disposes the facade before the domain is unloaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.Bridge;
using PRIRONOR.CertificatePrintouts.Bridge.PrintoutContract;
using PRIRONOR.CertificatePrintouts.Common.Config;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.Facade.V4;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.PrintoutContract.V4
{
    public sealed class BridgeBroker : BaseBridgeBroker
    {
        private readonly IContractPrintoutSettingsProvider _dataSettingsProvider;
        private readonly IPrintoutSettings _printoutSettings;
        private BridgeKeeperFacade _bridgeKeeper;

        public BridgeBroker(
            PrintoutPackageInfo printoutDefinitionInfo,
            IContractPrintoutSettingsProvider dataSettingsProvider,
            IPrintoutSettings printoutSettings)
            : base(printoutDefinitionInfo)
        {
            _dataSettingsProvider = dataSettingsProvider;
            _printoutSettings = printoutSettings;
        }

        public override Task<CertificatePrintoutGenerationResult> GeneratePrintout(
            MetaInfo.CertificateStore storageType,
            string dataPath,
            Stream pdfStream,
            string certificate,
            string language,
            IDictionary<string, object> additionalData,
            IContractPrintoutUserIdentity userIdentity,
            string culture,
            CancellationToken cancellationToken)
        {
            // Rejects calls once Cleanup or Dispose has marked this broker disposed.
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(BridgeBroker), "Instance already disposed");

            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));

            PrepareAdditionalData(additionalData, userIdentity);

            // Repeated because another thread may have started Cleanup during validation, which
            // would leave no keeper to call.
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(BridgeBroker), "Instance already disposed");

            // The store type is passed through unchecked. The work runs synchronously, so the
            // returned task is already complete.
            return Task.FromResult(
                _bridgeKeeper.Generate(
                    storageType,
                    dataPath,
                    certificate,
                    language,
                    pdfStream,
                    additionalData,
                    userIdentity,
                    null
                ));
        }

        /// <summary>
        /// Only validates: it throws for a null dictionary or identity and changes nothing.
        /// </summary>
        private void PrepareAdditionalData(IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity)
        {
            if (additionalData == null)
                throw new ArgumentNullException(nameof(additionalData));

            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));
        }

        protected override void CreateBridgeKeeperFor(AppDomain domain, IDictionary<string, object> loggingProps)
        {
            var currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // GetDirectoryName returns null for a root path, so an empty folder is used instead.
            if (currentPath == null)
                currentPath = string.Empty;

            var printoutDllPath =
                Path.Combine(PrintoutPackageInfo.PackageFolderPath, PrintoutPackageInfo.Manifest.EntryAssemblyName);

            var bridgeKeeperFacadeType = typeof(BridgeKeeperFacade);

            // The facade's assembly is looked up as a .dll named after that assembly, beside the
            // executing assembly.
            var bridgeKeeperPath = Path.Combine(currentPath, bridgeKeeperFacadeType.Assembly.GetName().Name + ".dll");

            try
            {
                var bridgeKeeperFacadeTypeFullName = bridgeKeeperFacadeType.FullName;
                if (string.IsNullOrEmpty(bridgeKeeperFacadeTypeFullName))
                {
                    throw new InvalidOperationException(
                        "Unable to get typename of PrintoutDefinitionBridgeKeeper", null);
                }

                // Builds the facade in the package domain through its constructor, passing the
                // entry assembly path and the extra assembly paths, or an empty array when no
                // provider is set.
                var handle = domain.CreateInstanceFrom
                (
                    bridgeKeeperPath,
                    bridgeKeeperFacadeTypeFullName,
                    false,
                    BindingFlags.CreateInstance,
                    null, new object[]
                    {
                        printoutDllPath,
                        AdditionalDependencyProvider?.GetAssembliesFor(PrintoutPackageInfo.Manifest) ?? Array.Empty<string>()
                    },
                    CultureInfo.CurrentCulture,
                    null
                );

                _bridgeKeeper = (BridgeKeeperFacade)handle.Unwrap();

                // The settings are converted to their base types and the logger to a cross-domain
                // form before they enter the other domain.
                _bridgeKeeper.InitializeBridge(
                    BaseContractPrintoutSettingsProvider.Wrap(_dataSettingsProvider),
                    BasePrintoutSettings.FromPrintoutSettings(_printoutSettings),
                    CreateCrossDomainLogger(loggingProps)
                );

                _bridgeKeeper.RegisterAdditionalServices(AdditionalDependencyProvider?.GetServicesFor(PrintoutPackageInfo.Manifest) ?? Array.Empty<object>());
            }
            catch (Exception e)
            {
                Logger.Error($"{nameof(BridgeBroker)} :: Error creating bridge keeper", e);
                // Logged, then rethrown so the failure reaches the caller of Initialize or
                // Reinstall.
                throw;
            }
        }

        protected override void BridgeKeeperCleanup()
        {
            Logger.Info($"{nameof(BridgeBroker)} :: Cleaning up bridge keeper");
            try
            {
                _bridgeKeeper?.Dispose();
            }
            catch (Exception e)
            {
                // Errors are logged as warnings and do not stop Cleanup from unloading the domain.
                Logger.Warn($"{nameof(BridgeBroker)} :: Error disposing bridge keeper", e);
            }
            _bridgeKeeper = null;
        }
    }
}
