/*
 * Loads a service document's data for printing. It gets the printout config and any matching
 * definition info, then asks the metadata reader for the data format. XML is read through the
 * reader provider and either run through the configured XSLT or loaded as is into an XmlDocument.
 * JSON is deserialized with the shared ServiceDocumentBase serializer. An XML or JSON parse error
 * is logged as a warning, and like any other format it yields a result with null data. The
 * definition info is attached in every case.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Castle.Core.Logging;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates.Metadata;
using Newtonsoft.Json;
using DSMServiceDocuments.Configuration;
using ServiceDocumentStatus = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
   public class DocumentDataPreparationService : IDocumentDataPreparationService
   {
      private readonly IDocumentDataFileReaderProvider _dataFileReaderProvider;
      private readonly ICertificateMetadataReader _metadataReader;
      private readonly IReportConfigProvider _reportPathsProvider;
      private readonly IPrintoutInfoProvider _certPrintoutProcessManager;

      private readonly ILogger _logger;

      public DocumentDataPreparationService(IDocumentDataFileReaderProvider dataFileReaderProvider, ICertificateMetadataReader metadataReader, IReportConfigProvider reportPathsProvider, IPrintoutInfoProvider certPrintoutProcessManager, ILogger logger)
      {
         _dataFileReaderProvider = dataFileReaderProvider ?? throw new ArgumentNullException("dataFileReaderProvider");
         _metadataReader = metadataReader ?? throw new ArgumentNullException("metadataReader");
         _reportPathsProvider = reportPathsProvider ?? throw new ArgumentNullException("reportPathsProvider");
         _certPrintoutProcessManager = certPrintoutProcessManager ?? throw new ArgumentNullException("certPrintoutProcessManager");
         _logger = logger ?? throw new ArgumentNullException("logger");
      }

      public PrepareDataDocumentResult PrepareServiceDocumentData(IServiceDocumentQueue serviceDocument, ServiceDocumentConfiguration documentConfiguration)
      {
         var pathsInfo = _reportPathsProvider.GetPrintoutConfigInfo(serviceDocument, documentConfiguration);

         // This is looked up before the format check, so even a null-data result carries it. It
         // also decides whether the reader provider validates against a schema.
         var printoutInfo = _certPrintoutProcessManager.TryFindDefinitionInfo(documentConfiguration.ReportType, serviceDocument.FilePath);

         var documentFormat = _metadataReader.GetCertificateDataFormat(serviceDocument.FilePath);

         if (documentFormat == CertificateDataFormat.Xml)
         {
            XmlDocument doc;
            var transformApplied = false;
            try
            {
               // The reader stays open until Transform or Load has consumed it fully. It is then
               // disposed, closing the file.
               using (var reader = _dataFileReaderProvider.OpenDocumentReader(printoutInfo, serviceDocument, pathsInfo))
               {
                  if (!string.IsNullOrEmpty(pathsInfo.InputTransform))
                  {
                     doc = Transform(reader, pathsInfo.InputTransform);

                     // The flag records whether the data now has the XSLT's output shape rather
                     // than the file's own.
                     transformApplied = true;
                  }
                  else
                  {
                     doc = new XmlDocument();
                     doc.Load(reader);

                     transformApplied = false;
                  }
               }

               return new PrepareDataDocumentResult(doc, transformApplied, printoutInfo);
            }
            catch (XmlException exc)
            {
               // Only XmlException is caught here. Other failures, such as schema validation or
               // XSLT loading errors, propagate to the caller. After logging, control falls past
               // the JSON check to the null-data result.
               _logger.Warn(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid XML document", serviceDocument.FilePath), exc);
            }
         }

         if (documentFormat == CertificateDataFormat.Json)
         {
            try
            {
               using (var reader = new StreamReader(serviceDocument.FilePath))
               using (var jsonReader = new JsonTextReader(reader))
               {
                  // The non-generic Deserialize has no target type, so the object's shape depends
                  // on the shared serializer.
                  var data = ServiceDocumentBase.JsonSerializer.Deserialize(jsonReader);

                  return new PrepareDataDocumentResult(data, false, printoutInfo);
               }
            }
            catch (JsonReaderException exc)
            {
               // Only reader-level JSON errors are logged. Other serializer exceptions propagate.
               _logger.Warn(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid JSON document", serviceDocument.FilePath), exc);
            }
         }

         // This is reached for formats other than XML and JSON, or after a logged parse failure.
         return new PrepareDataDocumentResult(null, false, printoutInfo);
      }

      /// <summary>
      /// The stylesheet is read and compiled again on every call. Its output goes into a new
      /// XmlDocument through a navigator writer, which must be disposed before the document is
      /// returned so the appended nodes are committed.
      /// </summary>
      private static XmlDocument Transform(XmlReader reader, string xsltPath)
      {
         var xslt = new XslCompiledTransform();
         using (var xsltReader = XmlReader.Create(xsltPath))
         {
            xslt.Load(xsltReader);
         }

         var xmlDoc = new XmlDocument();
         using (var writer = xmlDoc.CreateNavigator().AppendChild())
         {
            // A null argument list means the stylesheet receives no parameters.
            xslt.Transform(reader, null, writer);
         }

         return xmlDoc;
      }
   }
}
