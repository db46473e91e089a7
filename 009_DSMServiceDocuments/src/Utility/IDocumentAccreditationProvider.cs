using DSMServiceDocuments.Data;

namespace DSMServiceDocuments.Utility
{
    /// <summary>
    /// Tells whether a service document is an accredited one, which gets the accredited addresses of
    /// the service provider.
    /// </summary>
    public interface IDocumentAccreditationProvider
    {
        bool IsDocumentAccredited(ServiceDocumentData data);
    }
}
