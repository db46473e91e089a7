using DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    /// <summary>
    /// The folders one service document's reports, readable copies and data files go to.
    /// </summary>
    public interface IReportsFileManager
    {
        string StorageLocationPath { get; }

        string ReadableStorageLocationPath { get; }

        string DataFileStorageLocationPath { get; }

        void InitializeFolders();

        void CopyFileToReadableStorage(CopyFileToReadableStorageRequest request);
    }
}
