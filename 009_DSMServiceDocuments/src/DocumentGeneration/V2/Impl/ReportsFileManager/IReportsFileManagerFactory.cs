using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager
{
    /// <summary>
    /// Typed factory (registered AsFactory): a new reports file manager for each service document.
    /// </summary>
    public interface IReportsFileManagerFactory
    {
        IReportsFileManager CreateReportsFileManager(ServiceDocument serviceDocument);
    }
}
