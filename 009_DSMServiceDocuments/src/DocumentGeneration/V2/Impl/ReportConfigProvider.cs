/*
 * Finds where a queued document's printout definition files live and wraps them in a
 * `PrintoutConfigInfo`. The root depends on whether the tool is the document-generator tool, with
 * a subfolder named after the document type's system name.
 */
using System.IO;
using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    public class ReportConfigProvider : IReportConfigProvider
    {
        public IPrintoutConfigInfo GetPrintoutConfigInfo( IServiceDocumentQueue serviceDocument, ServiceDocumentConfiguration documentConfiguration )
        {
            var certType = serviceDocument.ServiceDocumentType.SystemName;
            // `GetToolType` throws `NotSupportedException` for unknown tool names, so such
            // documents fail here before any path is built.
            var configFolder = ( serviceDocument.ServiceTool.GetToolType() == ServiceToolType.DocGenerator ) ?
                ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath :
                ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;

            // For system name "Cal" the result is the chosen root combined with "Cal".
            return new PrintoutConfigInfo( Path.Combine( configFolder, certType ), documentConfiguration );
        }
    }
}
