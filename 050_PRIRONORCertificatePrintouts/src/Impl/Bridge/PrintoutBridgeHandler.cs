/*
 * Turns a printout package description into a ready broker. It picks a contract version from the
 * manifest and asks the resolver for a matching broker. The broker is then wrapped in a lock
 * decorator and initialized with the given logging properties. When the resolver finds no broker,
 * the failure is logged and thrown as a MissingContractException.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.PrintoutContract;
using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Impl.Bridge
{
	public class PrintoutBridgeHandler : IPrintoutBridgeHandler
	{
		private readonly IPrintoutBridgeResolver _printoutBridgeResolver;

		public PrintoutBridgeHandler(IPrintoutBridgeResolver printoutBridgeResolver)
		{
			this._printoutBridgeResolver = printoutBridgeResolver;
		}

		public ILogger Logger { get; set; } = NullLogger.Instance;

		public IBridgeBroker GetBroker(PrintoutPackageInfo printoutDefinitionInfo, IDictionary<string, object> loggingProps)
		{
            if (printoutDefinitionInfo == null)
                throw new ArgumentNullException(nameof(printoutDefinitionInfo));

			var contractVersion = printoutDefinitionInfo.Manifest.ContractVersion;
            // A manifest without a contract version (SignificantVersion.Empty) is looked up as
            // contract "2.2.0", and any other version is passed in its string form. The log lines
            // still print the manifest's own value, so an empty version shows there unchanged.
            var startContractVersion = contractVersion == SignificantVersion.Empty
                ? "2.2.0"
                : contractVersion.ToString();

            Logger.Info($"PrintoutBridgeHandler: Trying to find broker using contract with version {contractVersion} for '{printoutDefinitionInfo.Manifest.EntryAssemblyName}' with printout version {printoutDefinitionInfo.Manifest.PrintoutVersion}");

			var broker = _printoutBridgeResolver.CreateBroker(startContractVersion, printoutDefinitionInfo);
			if(broker == null)
			{
				Logger.Info($"PrintoutBridgeHandler: Broker using contract with version {printoutDefinitionInfo.Manifest.ContractVersion} for '{printoutDefinitionInfo.Manifest.EntryAssemblyName}' with printout version {printoutDefinitionInfo.Manifest.PrintoutVersion} NOT FOUND. No matching broker found.");
				throw new MissingContractException(printoutDefinitionInfo.Manifest.FullName, printoutDefinitionInfo.Manifest.ContractVersion);
			}

            Logger.Info($"PrintoutBridgeHandler: Broker using contract with version {printoutDefinitionInfo.Manifest.ContractVersion} for '{printoutDefinitionInfo.Manifest.EntryAssemblyName}' with printout version {printoutDefinitionInfo.Manifest.PrintoutVersion} found. Using {broker?.GetType().FullName}.");

			// Initialization runs only after wrapping, and the caller only ever holds the wrapper,
			// never the raw resolver result.
			broker = new BridgeBrokerLockDecorator(broker);
			broker.Initialize(loggingProps);

			return broker;
		}
	}
}
