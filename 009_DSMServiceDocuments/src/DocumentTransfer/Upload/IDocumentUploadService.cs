using System.Threading.Tasks;
using DSMServiceDocuments.DocumentTransfer.Manifest;

namespace DSMServiceDocuments.DocumentTransfer.Upload
{
    /// <summary>
    /// Sends one document package to the gateway; true when the gateway accepted it.
    /// </summary>
    public interface IDocumentUploadService
    {
        Task<bool> Upload(DocumentManifest manifest, DocumentUploadData data);
    }
}
