using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.VersionedXml.Imp.Read;
using PRIRONOR.VersionedXml.Imp.Write;
using PRIRONOR.VersionedXml.SchemaProviders;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Registers the schema provider and the factories that hand out the schema loaders, readers and writers
	/// registered with <see cref="Xsd"/> and <see cref="VersionedXmlContainerExtensions.RegisterXmlSerializerFor{TModel}"/>.
	/// </summary>
	public class VersionedXmlInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			container.Register(
				Component.For<IXmlSchemaProvider>().ImplementedBy<XmlSchemaProviderManager>().LifestyleSingleton(),
				Component.For<IXmlSchemaLoaderFactory>().ImplementedBy<XmlSchemaLoaderFactory>().LifestyleSingleton(),
				Component.For<IXmlModelReaderFactory>().ImplementedBy<XmlModelReaderFactory>().LifestyleSingleton(),
				Component.For<IXmlModelWriterFactory>().ImplementedBy<XmlModelWriterFactory>().LifestyleSingleton());
		}
	}
}
