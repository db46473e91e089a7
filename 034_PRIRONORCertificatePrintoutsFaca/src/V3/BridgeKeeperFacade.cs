/*
 * Builds a Castle Windsor container for the V3 printout bridge and hands Generate to the
 * IPrintoutDefinitionBridgeKeeper it resolves. InitializeBridge takes a settings provider and
 * printout settings besides the logger. After all installers have run, it registers them as fixed
 * instances next to a proxy over the container itself. Generate passes a user identity on to the
 * resolved implementation. It depends on InitializeBridge having created Container first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.CertificatePrintouts.Bridge.Logger;
using PRIRONOR.CertificatePrintouts.Bridge.PrintoutContract;
using PRIRONOR.CertificatePrintouts.Common.CastleWindsor;
using PRIRONOR.CertificatePrintouts.Common.Config;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.StiReports;

namespace PRIRONOR.CertificatePrintouts.Facade.V3
{
	public class BridgeKeeperFacade : BaseBridgeKeeperFacade, IPrintoutDefinitionBridgeKeeper
	{
		public BridgeKeeperFacade(string packageRootAssemblyPath, string[] assembliesToLoad) : base(packageRootAssemblyPath, assembliesToLoad)
		{
		}
		/// <inheritdoc />
		public void InitializeBridge(IContractPrintoutSettingsProvider settingsProvider, IPrintoutSettings printoutSettings, ILogger logger)
		{
			// Both settings arguments are checked before anything is built, so a null argument
			// throws before the logger, license or container is touched.
			if (settingsProvider == null)
			{
				throw new ArgumentNullException(nameof(settingsProvider));
			}

			if (printoutSettings == null)
			{
				throw new ArgumentNullException(nameof(printoutSettings));
			}

			Logger = new CrossDomainSerializingLoggerDecorator(logger);
			StimulsoftLicense.InitializeLicense();
			Container = new WindsorContainer();
			Container.Register(
				Component.For<ILogger>().Instance(Logger).IsDefault()
			);

			Container.Install(new[]
			{
				FromAssembly.This()
			});

			Container.Install(new[]
			{
				FromAssembly.Named("PRIRONOR.CertificatePrintouts.Bridge.V3", OrderedInstallersFactory.Instance)
			});

			Assembly packageRootAssembly = Assembly.LoadFrom(PackageRootAssemblyPath);
			Container.Install(new[]
			{
				FromAssembly.Instance(packageRootAssembly, OrderedInstallersFactory.Instance)
			});

			// These instances are registered only after every installer has run. Resolved
			// components can then reach the container through IContainerProxy and read the
			// caller's settings.
			Container.Register(
				Component.For<IContainerProxy>().Instance(new WindsorContainerProxy(Container)),
				Component.For<IContractPrintoutSettingsProvider>().Instance(settingsProvider),
				Component.For<IPrintoutSettings>().Instance(printoutSettings)
			);
			RegisterAdditionalAssemblies();
			RegisterFonts();
		}
		
		/// <inheritdoc />
		public CertificatePrintoutGenerationResult Generate(string dataPath, string certificateCode, string lang, Stream outputStream,
			IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity, string culture = null)
		{
			object correlationId = null;
			additionalData?.TryGetValue("X-Correlation-Id", out correlationId);
			if (correlationId == null)
			{
				correlationId = Guid.NewGuid().ToString();
			}
			// additionalData, userIdentity and culture reach the resolved implementation
			// unchanged, and a null additionalData is passed on as null.
			return Container.Resolve<IPrintoutDefinitionBridgeKeeper>().Generate(dataPath, certificateCode, lang, outputStream, additionalData, userIdentity, culture);
		}
	}
}
