/*
 * Produces the final PDF for a queued service document through the printout service.
 * GenerateReport validates the request, settles the document name and fills the report header. It
 * then loads the queued data file into ServiceDocumentData.ReportRoot, applying an XSL transform
 * when one is configured, and writes it out as a "-data" file. CreateOriginalFile then replaces
 * ReportRoot with the untransformed source and writes a second data file, which is what the
 * printout service renders. ReportRoot is shared mutable state on the request, so these two writes
 * must happen in this order.
 */
using CrystalDecisions.Shared;
using Castle.Core.Logging;
using System;
using PRIRONOR.Certificates.Metadata;
using DSMServiceDocuments.CrystalReport;
using DSMServiceDocuments.Data;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.ValueMap.EnumConverting;
using BELDAVIK.Printout.Printly;
using DSMUtilities;
using System.IO;
using Newtonsoft.Json;
using System.Xml;
using System.Xml.Xsl;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
    public class PrintlyDocumentGenerator : IDocumentGenerator
    {
        private readonly IPrintoutDataFileWriter _printoutDataFileWriter;
        private readonly IEnumConverter<CertificateLanguage> _languageConverter;
        private readonly IRequestValidator<CreateDocumentRequest> _createRequestValidator;
        private readonly IPrintlyService _printlyService;
        private readonly ICertificateMetadataReader _metadataReader;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public PrintlyDocumentGenerator(IPrintoutDataFileWriter printoutDataFileWriter,
            IEnumConverter<CertificateLanguage> languageConverter, IRequestValidator<CreateDocumentRequest> createRequestValidator,
            IPrintlyService printlyService, ICertificateMetadataReader metadataReader)
        {
            // Every dependency is mandatory, so a missing one fails construction instead of
            // failing later inside GenerateReport.
            _printoutDataFileWriter = printoutDataFileWriter ?? throw new ArgumentNullException("printoutDataFileWriter");
            _languageConverter = languageConverter ?? throw new ArgumentNullException("languageConverter");
            _createRequestValidator = createRequestValidator ?? throw new ArgumentNullException("createRequestValidator");
            _printlyService = printlyService ?? throw new ArgumentNullException("printlyService");
            _metadataReader = metadataReader ?? throw new ArgumentNullException("metadataReader");
        }

        public GenerateReportResult GenerateReport(IReportsFileManager reportsFileManager, CreateDocumentRequest request)
        {
            // The validator runs before the file-manager null check, so an invalid request is
            // reported first even when reportsFileManager is also null.
            _createRequestValidator.ValidateRequest(request);

            if (reportsFileManager == null)
            {
                throw new ArgumentNullException("reportsFileManager");
            }

            if (request.ServiceDocumentData.PrintoutDefinitionInfo == null)
            {
                throw new ArgumentException("This document cannot be handled by this generator");
            }

            var printDefinition = request.ServiceDocumentData.PrintoutDefinitionInfo.Value;

            // A document id already set on the queue entry is reused as the name. Only a null or
            // empty id makes a new unique name from the service document name. This name is the
            // base for the PDF and both data files.
            string documentName = string.IsNullOrEmpty(request.ServiceDocumentQueue.DocumentId) ?
                                    ServiceDocumentReportGenerator.GetNextUniqueDocumentName(request.ServiceDocument.Name)
                                  : request.ServiceDocumentQueue.DocumentId;

            request.ServiceDocumentData.LoadDataForReportHeader(request.ServiceDocument.Version, 
                                                                request.ServiceDocument.Name, 
                                                                request.ServiceDocument.ServiceTool, 
                                                                documentName, null, null, Logger);

            // A certificate id left null, empty or whitespace by the header load falls back to the
            // document name, so the printout does not get a blank id.
            if (string.IsNullOrWhiteSpace(request.ServiceDocumentData.Header.CertificateID))
            {
                request.ServiceDocumentData.Header.CertificateID = documentName;
            }

            // ReportRoot is null when the queue path is blank or the XML fails to parse, and both
            // branches below test for that null.
            request.ServiceDocumentData.ReportRoot = TransformOriginalFile(request.ServiceDocumentQueue.FilePath,
                                                                    request.ServiceDocumentConfiguration.TransformationFilePath);

            // With no ReportRoot, the queued file itself is reported as the data file. Otherwise
            // the transformed data is written to the data-file folder as documentName + "-data" +
            // extension; for example, name D gives D-data followed by the queue entry's extension.
            // This write must come before CreateOriginalFile, which overwrites ReportRoot.
            string transformedDataFilePath = request.ServiceDocumentData.ReportRoot == null ?
                request.ServiceDocumentQueue.FilePath :
                _printoutDataFileWriter.CreateDataFile(new CreateDataFileRequest
                {
                    DataDocument = request.ServiceDocumentData,
                    Folder = reportsFileManager.DataFileStorageLocationPath,
                    FilePath =  documentName + "-data" + ServiceDocumentBase.GetDataFileExtension(request.ServiceDocumentQueue)
                });

            // CreateOriginalFile's XML load has no parse guard. It is reached only after
            // TransformOriginalFile has parsed the same source without an XmlException.
            var originalDataFilePath = request.ServiceDocumentData.ReportRoot == null
                ? request.ServiceDocumentQueue.FilePath
                : CreateOriginalFile(request.ServiceDocumentData, reportsFileManager, documentName,
                    request.ServiceDocumentQueue.FilePath);

            string destPdfFilePath = Path.Combine(reportsFileManager.StorageLocationPath, documentName + ".pdf");

            try
            {
                Logger.Info("Generating printout " + printDefinition.CertificateType + " to " + destPdfFilePath);
                // The printout renders from originalDataFilePath, the untransformed copy, not from
                // the transformed data file. Preview is false because this is the final document.
                _printlyService.GeneratePrintout(new PrintlyArguments
                {
                    CertificateType = printDefinition.CertificateType,
                    TechnicianId = Utilities.ConfigurationData.UserName,
                    InputPath = originalDataFilePath,
                    OutputPath = destPdfFilePath,
                    Language = _languageConverter.ConvertToEnum(request.SelectedLanguage),
                    Preview = false
                });
                Logger.Info("Printout " + printDefinition.CertificateType + " generated to " + destPdfFilePath);
            }
            catch (Exception exception)
            {
                // A failed render can leave a partial PDF, so any file at the destination is
                // deleted before the error is logged and rethrown with its original stack.
                if (File.Exists(destPdfFilePath))
                {
                    File.Delete(destPdfFilePath);
                }

                Logger.Error("Error generating printout " + printDefinition.CertificateType, exception);
                throw;
            }

            // When nothing was parsed, both returned data paths are the same queued file path.
            return new GenerateReportResult
            {
                PdfPath = destPdfFilePath,
                DocumentName = documentName,
                DataFilePath = transformedDataFilePath,
                OriginalDataFilePath = originalDataFilePath
            };
        }

        /// <summary>
        /// Returns one of three things: the parsed XmlDocument (transformed when a stylesheet path
        /// is given), the deserialized JSON object, or null for a blank path or malformed XML. Any
        /// other format reported by the metadata reader throws NotSupportedException.
        /// </summary>
        protected object TransformOriginalFile(string originalFilePath, string transformationFilePath)
        {
            if (string.IsNullOrWhiteSpace(originalFilePath))
            {
                return null;
            }

            switch (_metadataReader.GetCertificateDataFormat(originalFilePath))
            {
                case CertificateDataFormat.Xml:
                    
                    using (var xml = XmlReader.Create(originalFilePath))
                    {
                        var originalXml = new XmlDocument();

                        try
                        {
                            // Malformed source XML is handled by returning null. Errors while
                            // loading the stylesheet or running the transform are not caught here.
                            originalXml.Load(xml);
                        }
                        catch (XmlException)
                        {
                            return null;
                        }

                        if (!string.IsNullOrEmpty(transformationFilePath))
                        {
                            using (var reportStream = new MemoryStream())
                            {
                                var xsl = new XmlDocument();
                                xsl.Load(transformationFilePath);

                                var transformer = new XslCompiledTransform();

                                transformer.Load(xsl);
                                transformer.Transform(originalXml, null, reportStream);
                                // The transform leaves the stream at its end, so it is rewound
                                // before the output is parsed into a new XmlDocument.
                                reportStream.Position = 0;

                                var xmlTransformed = new XmlDocument();
                                xmlTransformed.Load(reportStream);

                                return xmlTransformed;
                            }
                        }

                        return originalXml;
                    }

                case CertificateDataFormat.Json:

                    using (var streamReader = new StreamReader(originalFilePath))
                    using (var jsonReader = new JsonTextReader(streamReader))
                    {
                        // JSON is deserialized with the shared serializer and never transformed,
                        // so transformationFilePath has no effect for this format.
                        return ServiceDocumentBase.JsonSerializer.Deserialize(jsonReader);
                    }

                default:
                    throw new NotSupportedException("Trasnforming " + originalFilePath + " is not supported");
            }
        }

        /// <summary>
        /// Loads the source file unchanged into documentData.ReportRoot, overwriting any
        /// transformed content, and writes it out as documentName plus the source file's extension.
        /// Returns null for a blank path.
        /// </summary>
        private string CreateOriginalFile(ServiceDocumentData documentData, IReportsFileManager fileManager,
            string documentName, string originalFilePath)
        {
            if (string.IsNullOrWhiteSpace(originalFilePath))
            {
                return null;
            }

            switch (_metadataReader.GetCertificateDataFormat(originalFilePath))
            {
                case CertificateDataFormat.Xml:
                    using (var fileStream = new FileStream(originalFilePath, FileMode.Open, FileAccess.Read))
                    {
                        var originalXml = new XmlDocument();
                        originalXml.Load(fileStream);
                        documentData.ReportRoot = originalXml;
                    }
                    break;
                case CertificateDataFormat.Json:
                    using (var streamReader = new StreamReader(originalFilePath))
                    using (var jsonReader = new JsonTextReader(streamReader))
                    {
                        documentData.ReportRoot = ServiceDocumentBase.JsonSerializer.Deserialize(jsonReader);
                    }
                    break;
                default:
                    throw new NotSupportedException("Trasnforming " + originalFilePath + " is not supported");
            }

            // This name has no "-data" suffix, which keeps it apart from the transformed file
            // GenerateReport writes into the same folder.
            return _printoutDataFileWriter.CreateDataFile(new CreateDataFileRequest
            {
                DataDocument = documentData,
                Folder = fileManager.DataFileStorageLocationPath,
                FilePath = documentName + ServiceDocumentBase.GetDataFileExtension(originalFilePath)
            });
        }
    }
}
