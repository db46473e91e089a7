using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Metadata.Readers;
using PRIRONOR.Certificates.Metadata.Readers.Json;
using PRIRONOR.Certificates.Metadata.Readers.Xml;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.ValueMap.Windsor;

namespace PRIRONOR.Certificates.Metadata.Windsor
{
  /// <summary>
  ///   Normally Windsor uses reflection to discover components.In the following example we’re creating a new installer,
  ///   that explicitly states components and their implementations using a special syntax.Doing that has double advantage
  ///   compared to automated registration – by writing explicit code for registration we can own our application structure
  ///   without depending on specific name conventions which is much more robust solution and also the code compiles!
  ///   source: https://github.com/castleproject/Windsor/blob/master/docs/windsor-installers.md
  /// </summary>
  /// <seealso cref="PRIRONOR.CastleWindsor.Extensions.SafeWindsorInstaller" />
  public class RootInstaller : SafeWindsorInstaller
  {
    /// <summary>
    /// Registrations here are singletons, so one mapper, reader and converter instance is shared by
    /// all consumers.
    /// </summary>
    protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
    {
      // Guards overrides invoked directly; Install from RootInstaller callers always passes a
      // container.
      if (container == null)
        throw new System.ArgumentNullException(nameof(container));

      // ValueMap's installers run first so the enum converter infrastructure exists before the
      // mappers and reader below are registered against it.
      container.Install(FromAssembly.Containing<PRIRONOR.ValueMap.Windsor.RootInstaller>());

      // Every component is marked IsFallback, so any other registration for the same service takes
      // precedence regardless of registration order.
      container.Register
      (
        Component.For<IMetadataModelMapper<Certificate>>()
         .ImplementedBy<XmlMetadataModelMapper>()
         .LifestyleSingleton().IsFallback(),

        Component.For<IMetadataModelMapper<CertificateMetadataModel>>()
         .ImplementedBy<JsonMetadataModelMapper>()
         .LifestyleSingleton().IsFallback(),

        Component.For<ICertificateMetadataReader>()
         .ImplementedBy<CertificateMetadataReader>()
         .LifestyleSingleton().IsFallback(),

        Component.For<IEnumConverter<CertificateLanguage>>()
         .Instance
         (
           CachedEnumConverter.Create<CertificateLanguage>(StringCase.Invariant)
         )
         .IsFallback()
      );
    }
  }
}
