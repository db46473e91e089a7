/*
 * Builds a Castle Windsor container for the V2 printout bridge and hands printout generation to
 * the IPrintoutDefinitionBridgeKeeper that container resolves. InitializeBridge fills the
 * container in stages: the wrapped logger, then this assembly's installers, then the V2 bridge
 * assembly, then the package root assembly. It then runs the base class's extra-assembly and font
 * registration. Generate relies on the Container created there, so InitializeBridge must run
 * first.
 */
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
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.StiReports;

namespace PRIRONOR.CertificatePrintouts.Facade.V2
{
	public class BridgeKeeperFacade : BaseBridgeKeeperFacade, IPrintoutDefinitionBridgeKeeper
	{
		public BridgeKeeperFacade(string packageRootAssemblyPath, string[] assembliesToLoad) : base(packageRootAssemblyPath, assembliesToLoad)
		{
		}
		/// <inheritdoc />
		public void InitializeBridge(ILogger logger)
		{
			Logger = new CrossDomainSerializingLoggerDecorator(logger);
			StimulsoftLicense.InitializeLicense();
			Container = new WindsorContainer();
			// IsDefault keeps this wrapped logger as the ILogger Windsor hands out, even if a
			// later installer registers another one.
			Container.Register(
				Component.For<ILogger>().Instance(Logger).IsDefault()
			);

			Container.Install(new[]
			{
				FromAssembly.This()
			});

			Container.Install(new[]
			{
				FromAssembly.Named("PRIRONOR.CertificatePrintouts.Bridge.V2", OrderedInstallersFactory.Instance)
			});

			// LoadFrom throws if PackageRootAssemblyPath does not lead to a loadable assembly, and
			// the steps below it then never run.
			Assembly packageRootAssembly = Assembly.LoadFrom(PackageRootAssemblyPath);
			Container.Install(new[]
			{
				FromAssembly.Instance(packageRootAssembly, OrderedInstallersFactory.Instance)
			});

			Container.Register(
				Component.For<PRIRONOR.CertificatePrintouts.Common.Facade.IContainerProxy>().Instance(new WindsorContainerProxy(Container))
			);
			RegisterAdditionalAssemblies();
			RegisterFonts();
		}
		
		/// <inheritdoc />
		public CertificatePrintoutGenerationResult Generate(string dataPath, string certificateCode, string lang, Stream outputStream, IDictionary<string, object> additionalData, string culture = null)
		{
			// The implementation is looked up in the container on every call; culture, null by
			// default, is passed on unchanged.
			return Container.Resolve<IPrintoutDefinitionBridgeKeeper>().Generate(dataPath, certificateCode, lang, outputStream, additionalData,  culture);
		}
	}
}
