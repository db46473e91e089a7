using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    /// <summary>
    /// Finds the definition files that belong to a queued document.
    /// </summary>
    public interface IReportConfigProvider
    {
        IPrintoutConfigInfo GetPrintoutConfigInfo(IServiceDocumentQueue serviceDocument, ServiceDocumentConfiguration documentConfiguration);
    }
}
