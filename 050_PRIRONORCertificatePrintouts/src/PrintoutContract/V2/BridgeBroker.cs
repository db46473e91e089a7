using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.Bridge;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.Facade.V2;
using Serilog.Context;

namespace PRIRONOR.CertificatePrintouts.PrintoutContract.V2
{
	/// <summary>
	/// Bridges a host application and a C-PIP
	/// </summary>
    public sealed class BridgeBroker : BaseBridgeBroker
    {

        private readonly IContractPrintoutSettingsProvider _dataSettingsProvider;
        private readonly Common.Config.IPrintoutSettings _printoutSettings;

		private BridgeKeeperFacade _bridgeKeeper;

        /// <summary>
        /// Creates broker for given printout definition.
        /// </summary>
        /// <param name="printoutDefinitionInfo"></param>
        /// <param name="dataSettingsProvider"></param>
        /// <param name="printoutSettings"></param>
        public BridgeBroker(PrintoutPackageInfo printoutDefinitionInfo,
            IContractPrintoutSettingsProvider dataSettingsProvider,
            Common.Config.IPrintoutSettings printoutSettings) : base(printoutDefinitionInfo)
        {
            this._dataSettingsProvider = dataSettingsProvider;
            this._printoutSettings = printoutSettings;
        }

        #region Other methods

        ///<summary>
        /// Generates a Printout for the given data and can be used multiple times within an instance.
        /// Throws a NotSupportedException for storage types other than a path,
        /// an ArgumentNullException if the user identity or the additional data is null.
        /// </summary>
        /// <returns></returns>
        public override Task<CertificatePrintoutGenerationResult> GeneratePrintout(CertificateStore storageType, string dataPath, Stream pdfStream,
            string certificate, string language, IDictionary<string, object> additionalData,
            IContractPrintoutUserIdentity userIdentity,
            string culture,
            CancellationToken cancellationToken)
        {
            // Only path-based storage is accepted. This check runs before the disposal check, so
            // an unsupported store is reported even on a disposed broker.
            if (storageType != CertificateStore.Xml)
                throw new NotSupportedException($"{storageType} not supported.");

            if (IsDisposed) throw new ObjectDisposedException("BridgeBroker");

            if (userIdentity == null) throw new ArgumentNullException(nameof(userIdentity));

            // This writes into the caller's dictionary and overwrites any existing APP-NAME or
            // TECHNICIAN-SIGNATURE entries.
            PrepareAdditionalData(additionalData, userIdentity);

            // disposal check here, because tests could take some milliseconds
            if (IsDisposed)
                throw new ObjectDisposedException("BridgeBroker");

            // Generation runs synchronously, so the returned task is already complete and the
            // cancellation token plays no part in it.
            return Task.FromResult(_bridgeKeeper.Generate(dataPath, certificate, language, pdfStream, additionalData, culture));
        }
        #endregion

        #region Bridgekeeper Create/Cleanup
        /// <summary>
        /// Creates a new bridgekeeper in the given domain.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="loggingProps"></param>
        protected override void CreateBridgeKeeperFor(AppDomain domain, IDictionary<string, object> loggingProps)
        {
            // If the directory is null, the empty fallback makes the facade assembly path below a
            // bare file name.
            string executingAssemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? String.Empty;

            string entryAssemblyPath = Path.Combine(
                PrintoutPackageInfo.PackageFolderPath,
                PrintoutPackageInfo.Manifest.EntryAssemblyName);

            Type bridgeKeeperFacadeType = typeof(BridgeKeeperFacade);

            // The facade assembly must sit beside the executing assembly, in a file named after
            // its assembly name plus ".dll".
            string bridgeKeeperAssemblyPath = Path.Combine(executingAssemblyDir,
                $"{bridgeKeeperFacadeType.Assembly.GetName().Name}.dll");

            try
            {
                //Use bridgeKeeperFacadeType.FullName because Assembly.CreateInstance demands full name or it uses "Activator.CreateInstance(string assemblyName, string typeName)"
                //using full name also ensures we are going to get exact type: assembly name + class name
                var bridgeKeeperTypeName = bridgeKeeperFacadeType.FullName;
                if (String.IsNullOrEmpty(bridgeKeeperTypeName))
                    throw new InvalidOperationException(ErrorMessages.PrintoutDefinitionBridgeKeeperTypeNameProblem);

                // The second constructor argument is never null. It is an empty array when no
                // dependency provider is set.
                ObjectHandle handle = domain.CreateInstanceFrom(bridgeKeeperAssemblyPath,
                    bridgeKeeperTypeName,
                    false,
                    BindingFlags.CreateInstance,
                    null,
                    new object[] { entryAssemblyPath, AdditionalDependencyProvider?.GetAssembliesFor(PrintoutPackageInfo.Manifest) ?? Array.Empty<string>() },
                    CultureInfo.CurrentCulture,
                    null);

                // Unwrap yields the instance created in the target domain. Every later call on the
                // keeper goes through this reference.
                _bridgeKeeper = (BridgeKeeperFacade)handle.Unwrap();

                // The bridge is initialized before services are registered on it.
                _bridgeKeeper.InitializeBridge(CreateCrossDomainLogger(loggingProps));
                _bridgeKeeper.RegisterAdditionalServices(AdditionalDependencyProvider?.GetServicesFor(PrintoutPackageInfo.Manifest)
                    ?? Array.Empty<object>()
                );
            }
            catch (Exception e)
            {
                this.Logger.Error("Error creating bridge keeper", e);
                // The error is logged and rethrown unchanged, so callers still see the original
                // exception.
                throw;
            }
        }

        /// <summary>
        /// Prepares the dictionary with additional data for the call to .Generate
        /// </summary>
        /// <param name="additionalData"></param>
        /// <param name="userIdentity"></param>
        private void PrepareAdditionalData(IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity)
        {
            if (additionalData == null)
                throw new ArgumentNullException(nameof(additionalData));
            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));

            // Both values are looked up per user identity and passed to the package under these
            // fixed keys.
            additionalData["APP-NAME"] = this._dataSettingsProvider.GetSettingValue<string>("Application",
                "ExecutingApplicationName", userIdentity);
            additionalData["TECHNICIAN-SIGNATURE"] = this._dataSettingsProvider.GetSettingValue<byte[]>("UserDetails",
                "SignatureFile", userIdentity);
        }

        /// <summary>
        /// Cleans up the bridgekeeper.
        /// </summary>
        protected override void BridgeKeeperCleanup()
        {
            Logger.Info("BridgeBroker :: Cleaning up bridge keeper");
            try
            {
                // Disposal errors are logged and swallowed, so the field below is always reset.
                _bridgeKeeper?.Dispose();
            }
            catch (Exception e)
            {
                Logger.Error($"{nameof(BridgeBroker)} :: Error disposing bridge keeper", e);
            }
            // With the field cleared, a repeated cleanup disposes nothing a second time.
            _bridgeKeeper = null;
        }
        #endregion

    }
}
