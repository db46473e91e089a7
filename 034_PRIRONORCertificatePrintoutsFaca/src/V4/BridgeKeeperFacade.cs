/*
 * Builds a Castle Windsor container for the V4 printout bridge and forwards Generate to the
 * IPrintoutDefinitionBridgeKeeper resolved from it; here Generate also receives a CertificateStore
 * storage type. InitializeBridge first checks the two settings objects and wraps the logger. It
 * then installs this assembly, the V4 bridge assembly and the package root assembly in that order,
 * and finally registers the container proxy and the caller's settings. The caller's settings are
 * only fallbacks, so installers may supply their own. Generate needs InitializeBridge to have set
 * Container.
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
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.StiReports;

namespace PRIRONOR.CertificatePrintouts.Facade.V4
{
	public class BridgeKeeperFacade : BaseBridgeKeeperFacade, IPrintoutDefinitionBridgeKeeper
	{
		public BridgeKeeperFacade(string packageRootAssemblyPath, string[] assembliesToLoad) : base(packageRootAssemblyPath, assembliesToLoad)
		{
		}
		/// <inheritdoc />
		public void InitializeBridge(IContractPrintoutSettingsProvider settingsProvider, IPrintoutSettings printoutSettings, ILogger logger)
		{
			// Null settings are rejected before the license or container is set up, even though an
			// installer's registration may later take their place.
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
				FromAssembly.Named("PRIRONOR.CertificatePrintouts.Bridge.V4", OrderedInstallersFactory.Instance)
			});

			Assembly packageRootAssembly = Assembly.LoadFrom(PackageRootAssemblyPath);
			Container.Install(new[]
			{
				FromAssembly.Instance(packageRootAssembly, OrderedInstallersFactory.Instance)
			});

			// IsFallback means the caller's settings provider and printout settings are used only
			// when no other component for those services is registered. A registration from the
			// bridge or package root installers therefore takes precedence. The proxy gives
			// resolved components Resolve and Release on this same container.
			Container.Register(
				Component.For<IContainerProxy>().Instance(new WindsorContainerProxy(Container)),
				Component.For<IContractPrintoutSettingsProvider>().Instance(settingsProvider).IsFallback(),
				Component.For<IPrintoutSettings>().Instance(printoutSettings).IsFallback()
			);
			RegisterAdditionalAssemblies();
			RegisterFonts();
		}
		
		/// <inheritdoc />
		public CertificatePrintoutGenerationResult Generate(CertificateStore storageType, string dataPath, string certificateCode, string lang, Stream outputStream,
			IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity, string culture = null)
		{
			object correlationId = null;
			additionalData?.TryGetValue("X-Correlation-Id", out correlationId);
			if (correlationId == null)
			{
				correlationId = Guid.NewGuid().ToString();
			}
			// storageType is forwarded as the first argument; everything else reaches the resolved
			// implementation as received, with culture defaulting to null.
			return Container.Resolve<IPrintoutDefinitionBridgeKeeper>().Generate(storageType, dataPath, certificateCode, lang, outputStream, additionalData, userIdentity, culture);
		}
	}
}
