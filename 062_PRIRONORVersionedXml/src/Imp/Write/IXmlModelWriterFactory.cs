/*
 * Hands out a model writer for an XML namespace and takes it back.
 */
namespace PRIRONOR.VersionedXml.Imp.Write
{
	public interface IXmlModelWriterFactory
	{
		IXmlModelWriter<TModel> CreateModelWriter<TModel>(string xmlNamespace);

		void Release<TModel>(IXmlModelWriter<TModel> writer);
	}
}
