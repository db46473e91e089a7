/*
 * Shared string constants: a fixed local folder for bulk load files, and the status codes for sync
 * upload, download and error states.
 */
namespace DSMSync
{
    internal static class Names
    {
        public const string BulkFilesStoreFolder = "C:\\DSM\\BulkLoadFiles";
        public const string SyncUploaded = "SYNC_UPLOADED";
        public const string SyncUploading = "SYNC_UPLOADING";
        public const string SyncDownload = "SYNC_DOWNLOAD";
        public const string SyncDownloaded = "SYNC_DOWNLOADED";
        public const string SyncDownloading = "SYNC_DOWNLOADING";
        public const string SyncError = "SYNC_ERROR";
    }
}
