/*
 * Holds one download request together with the progress and outcome that FileDownloadHandler
 * writes back into it.
 */
using System;

namespace DSMUtilities.FileDownloads
{
    public interface IFileToDownload
    {
        Uri Url { get; set; }
        string SaveToPath { get; set; }
        string FileName { get; set; }
        bool WasDownloadSuccessful { get; set; }
        object Metadata { get; set; }
        int AmountOfDataDownloaded { get; set; }
        int DownloadSize { get; set; }
    }
}
