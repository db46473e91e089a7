/*
 * Broker for version 3 packages. Generation accepts only XML-stored certificates, validates its
 * inputs and passes the call synchronously to a BridgeKeeperFacade created in the package's
 * AppDomain. When the base class installs a domain, CreateBridgeKeeperFor loads the facade's
 * assembly from beside this assembly into that domain and passes the entry assembly path and any
 * extra assemblies to its constructor. It then initializes the facade with settings and a
 * cross-domain logger and registers extra services. BridgeKeeperCleanup disposes the facade before
 * the base class unloads the domain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
using PRIRONOR.CertificatePrintouts.Facade.V3;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.PrintoutContract.V3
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
            // Any store other than Xml is refused before any other check.
            if (storageType != MetaInfo.CertificateStore.Xml)
                throw new NotSupportedException($"{storageType} not supported.");

            if (IsDisposed)
                throw new ObjectDisposedException(nameof(BridgeBroker));

            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));

            PrepareAdditionalData(additionalData, userIdentity);

            // Checked again because a concurrent Cleanup may have set the flag while the inputs
            // were being validated.
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(BridgeBroker));

            // The facade does the work synchronously, and its result is wrapped in a task that is
            // already complete.
            return Task.FromResult(
                _bridgeKeeper.Generate(
                    dataPath,
                    certificate,
                    language,
                    pdfStream,
                    additionalData,
                    userIdentity,
                    culture
                )
            );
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
            // GetDirectoryName returns null for a root path; with an empty string, Path.Combine
            // yields just the assembly file name.
            if (currentPath == null)
                currentPath = string.Empty;

            var printoutDllPath =
                Path.Combine(PrintoutPackageInfo.PackageFolderPath, PrintoutPackageInfo.Manifest.EntryAssemblyName);

            var bridgeKeeperFacadeType = typeof(BridgeKeeperFacade);

            // The facade's assembly is expected as a .dll named after that assembly, in the same
            // folder as the executing assembly.
            var bridgeKeeperPath = Path.Combine(currentPath, bridgeKeeperFacadeType.Assembly.GetName().Name + ".dll");

            try
            {
                var bridgeKeeperFacadeTypeFullName = bridgeKeeperFacadeType.FullName;
                if (string.IsNullOrEmpty(bridgeKeeperFacadeTypeFullName))
                {
                    throw new InvalidOperationException(ErrorMessages.PrintoutDefinitionBridgeKeeperTypeNameProblem,
                        null);
                }

                // Builds the facade inside the target domain through its constructor. The
                // arguments are the entry assembly path and the extra assembly paths, or an empty
                // array when no provider is set.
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

                // Both settings objects are converted to the Common.Facade base types, and the
                // logger to a form that can cross domains, before they go to the other domain.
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
                // Rethrown after logging, so whoever called Initialize or Reinstall sees the
                // failure.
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
                // A dispose error is only logged as a warning, so the domain unload that follows
                // in Cleanup still runs.
                Logger.Warn($"{nameof(BridgeBroker)} :: Error disposing bridge keeper", e);
            }
            _bridgeKeeper = null;
        }
    }
}
