/*
 * The contract that FileDownloadHandler reads (Url, SaveToPath) and writes (WasDownloadSuccessful)
 * while downloading a file.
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
        Object Metadata { get; set; }
        int AmountOfDataDownloaded { get; set; }
        int DownloadSize { get; set; }
    }
}
