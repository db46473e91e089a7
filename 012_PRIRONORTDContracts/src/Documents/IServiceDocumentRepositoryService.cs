/*
 * WCF contract that queries service documents with a request and fetches one document's info by
 * id, failing with DocumentNotFoundFault when that id is unknown.
 */
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Documents.Faults;

namespace PRIRONOR.TD.Contracts.Documents
{
    [ServiceContract]
    public interface IServiceDocumentRepositoryService
    {
        [OperationContract]
        QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request);

        [OperationContract]
        [FaultContract(typeof(DocumentNotFoundFault))]
        CertificateDocumentInfo GetDocumentInfo(string documentId);
    }
}
