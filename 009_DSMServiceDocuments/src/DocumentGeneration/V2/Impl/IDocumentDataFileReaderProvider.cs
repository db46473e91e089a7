using System.Xml;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
   /// <summary>
   /// Opens the data file of a queued document for reading.
   /// </summary>
   public interface IDocumentDataFileReaderProvider
   {
      XmlReader OpenDocumentReader(CertificatePrintoutInfo? printoutDefinitionInfo, IServiceDocumentQueue serviceDocument, IPrintoutConfigInfo printoutConfigInfo);
   }
}
