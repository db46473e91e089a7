/*
 * Opens the XmlReader through which a service document's data file is read, choosing validation
 * and source. Schema validation is switched on only when no printout definition was found and the
 * config names an InputSchema. Canceled documents from the DocGenerator tool are handed to the fix
 * service with the same settings, and all others are read straight from FilePath. The caller
 * disposes the returned reader.
 */
using System.Xml;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using ServiceDocumentStatus = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
   public class DocumentDataFileReaderProvider : IDocumentDataFileReaderProvider
   {
      private readonly IDocGenFixService _docGenFixService;

      public DocumentDataFileReaderProvider(IDocGenFixService docGenFixService)
      {
         _docGenFixService = docGenFixService;
      }

      public XmlReader OpenDocumentReader(CertificatePrintoutInfo? printoutDefinitionInfo, IServiceDocumentQueue serviceDocument, IPrintoutConfigInfo printoutConfigInfo)
      {
         var serviceTool = serviceDocument.ServiceTool.GetToolType();

         var settings = new XmlReaderSettings();

         // When a printout definition is present, the input schema is ignored even if configured.
         if (!printoutDefinitionInfo.HasValue && !string.IsNullOrEmpty(printoutConfigInfo.InputSchema))
         {
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas.Add(null, printoutConfigInfo.InputSchema);
            // Rethrowing makes each reported validation problem throw from the Read that found it.
            // The exception is a schema exception, not an XmlException, so the preparation
            // service's XmlException catch does not absorb it.
            settings.ValidationEventHandler += (sender, args) => { throw args.Exception; };
         }

         if (serviceTool == ServiceToolType.DocGenerator && serviceDocument.IsCanceled)
         {
            // The settings are passed along, so any schema validation set above also governs the
            // fixed document.
            return _docGenFixService.FixDocGenDocument(serviceDocument, settings, printoutConfigInfo);
         }

         return XmlReader.Create(serviceDocument.FilePath, settings);
      }
   }
}
