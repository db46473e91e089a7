using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	/// <summary>
	/// Every loader handed out must be passed back to ReleaseLoader, even if loading fails.
	/// </summary>
	public interface IXmlSchemaLoaderFactory
	{
		[NotNull]
		IXmlSchemaLoader CreateLoader(string xmlNamespace);

		void ReleaseLoader(IXmlSchemaLoader loader);
	}
}
