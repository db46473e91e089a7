using Castle.MicroKernel;
using PRIRONOR.VersionedXml.SchemaProviders;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Hands out the schema loader registered for a namespace with <see cref="Xsd"/>; null when none is.
	/// </summary>
	public class XmlSchemaLoaderFactory : IXmlSchemaLoaderFactory
	{
		private readonly IKernel _kernel;

		public XmlSchemaLoaderFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public IXmlSchemaLoader CreateLoader(string xmlNamespace)
		{
			var name = ComponentNames.SchemaLoader(xmlNamespace);
			return _kernel.HasComponent(name) ? _kernel.Resolve<IXmlSchemaLoader>(name) : null;
		}

		public void ReleaseLoader(IXmlSchemaLoader loader)
		{
			_kernel.ReleaseComponent(loader);
		}
	}
}
