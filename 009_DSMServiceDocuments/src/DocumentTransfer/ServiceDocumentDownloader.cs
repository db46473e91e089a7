using System;
using System.IO;
using Castle.Core.Logging;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Services;
using Microsoft.Practices.ServiceLocation;

namespace DSMServiceDocuments.DocumentTransfer
{
    /// <summary>
    /// Fetches a service document of a device's service history from the DSM server and stores it
    /// under the service documents folder.
    /// </summary>
    public static class ServiceDocumentDownloader
    {
        private static readonly string DownloadFolderPath = ServiceDocumentsCommonConstants.ServicedocConfigFolderPath + "\\Downloads";

        /// <summary>
        /// True when the server sent the document; filePath is then where it was saved. A document the
        /// server does not have, or a failed call, gives false.
        /// </summary>
        public static bool DownloadServiceDocument(string file, out string filePath)
        {
            filePath = null;

            try
            {
                var document = ServiceMgr.ServiceDocumentService.GetServiceDocument(file);
                if (document?.Content == null || document.Content.Length == 0)
                {
                    return false;
                }

                Directory.CreateDirectory(DownloadFolderPath);
                filePath = Path.Combine(DownloadFolderPath, Path.GetFileName(string.IsNullOrEmpty(document.Name) ? file : document.Name));
                File.WriteAllBytes(filePath, document.Content);
                return true;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>()?.Error("Service document download failed: " + file, ex);
                filePath = null;
                return false;
            }
        }
    }
}
