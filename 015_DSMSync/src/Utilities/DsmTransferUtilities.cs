using System.Threading;
using DSMSync.Entities;
using DSMSync.Processes.File;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using File = DSMSync.Entities.File;

namespace DSMSync.Utilities
{
    /// <summary>
    /// Shared state for service tool file transfers, held in static fields that all callers see.
    /// </summary>
    public static class DsmTransferUtilities
    {
        /// <summary>
        /// Set to true whenever a file is queued by DownloadSpecificFile.
        /// </summary>
        public static bool FileRequest;
        public static FileTransferInfo ServiceToolDownloads;
        public static FileTransferInfo ServiceToolUploads;
        internal static Semaphore ExclusiveDl;

        /// <summary>
        /// Queues one file ahead of any pending downloads, so it is transferred before files queued
        /// earlier.
        /// </summary>
        public static void DownloadSpecificFile(File data)
        {
            var fileInfo = new FileDownload()
            {
                ServiceTool = data.ServiceTool.GetDescription(),
                LocalPath = data.LocalPath,
                FullServicePath = data.FullServerPath,
                OnDemand = data.OnDemand,
                DownloadFile = data.DownloadFile,
                SequenceNumber = data.SequenceNumber
            };

            // Both branches put the file at the front of the queue; the second one first creates
            // the queue when it is null.
            if (ServiceToolDownloads != null && ServiceToolDownloads.Count > 0)
            {
                ServiceToolDownloads.AddFileInformationToFrontOfQueue(fileInfo);
            }
            else
            {
                if (ServiceToolDownloads == null)
                {
                    ServiceToolDownloads = new FileTransferInfo();
                }
                ServiceToolDownloads.AddFileInformationToFrontOfQueue(fileInfo);
            }

            // The flag is set only after the file is queued, so a reader that sees true also finds
            // the file in the queue.
            FileRequest = true;
        }
    }
}
