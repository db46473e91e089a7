using System.Xml;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    /// <summary>
    /// Gives a reader over the report XML of a document that the DocGenerator wrote.
    /// </summary>
    public interface IDocGenFixService
    {
        XmlReader FixDocGenDocument(IServiceDocumentQueue document, XmlReaderSettings readerSettings, IPrintoutConfigInfo printoutConfigInfo);
    }
}
