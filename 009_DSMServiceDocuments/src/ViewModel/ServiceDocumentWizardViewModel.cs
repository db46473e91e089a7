using System.IO;
using DSMServiceDocuments.Configuration;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// The service document wizard. Only what the report generation uses is here so far: where a
    /// document type's configuration lives.
    /// </summary>
    public class ServiceDocumentWizardViewModel
    {
        /// <summary>
        /// DocGenerator documents keep their configuration under the DocGenerator folder, all others
        /// directly under the service documents folder; each in a folder named after the type.
        /// </summary>
        public static string GetServiceDocumentConfigDirectory(string serviceDocumentTypeName, bool isDocGenerator)
        {
            var configurationFolder = isDocGenerator ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath
                                                     : ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
            return Path.Combine(configurationFolder, serviceDocumentTypeName);
        }
    }
}
