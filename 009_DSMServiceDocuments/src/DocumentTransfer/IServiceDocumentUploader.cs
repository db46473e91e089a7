namespace DSMServiceDocuments.DocumentTransfer
{
    public delegate void SetStatusMessageDelegate(int index, int totalFiles, string message);

    public delegate void SetProgressDelegate(int progressPercentage);

    /// <summary>
    /// Uploads the completed documents of the service document queue.
    /// </summary>
    public interface IServiceDocumentUploader
    {
        void UploadCompletedDocuments();
    }
}
