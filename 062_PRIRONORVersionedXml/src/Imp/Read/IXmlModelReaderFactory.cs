/*
 * Hands out a model reader for an XML namespace and takes it back.
 */
namespace PRIRONOR.VersionedXml.Imp.Read
{
	public interface IXmlModelReaderFactory
	{
		IXmlModelReader<TModel> CreateModelReader<TModel>(string xmlNamespace);

		void Release<TModel>(IXmlModelReader<TModel> reader);
	}
}
