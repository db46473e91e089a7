/*
 * Declares the contracts for creating documents and choosing a generator. `PrintoutsManager`
 * builds `CreateDocumentGeneratorParams` from each request and passes it to a generator factory.
 */
using DSMServiceDocuments.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Threading.Tasks;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    public interface IPrintoutsManager
    {
        GenerateReportResult CreateNewDocument( CreateDocumentRequest request );
        Task<GenerateReportResult> CreateNewDocumentAsync( CreateDocumentRequest request );
    }

    public interface IDocumentGenerator
    {
        GenerateReportResult GenerateReport( IReportsFileManager reportsFileManager, CreateDocumentRequest request );
    }

    public class CreateDocumentGeneratorParams
    {
        public ServiceDocumentData DocumentData { get; set; }
        /// <summary>
        /// `PrintoutsManager` fills this from `ServiceDocument.Name`.
        /// </summary>
        public string CertificateType { get; set; }
    }
}
