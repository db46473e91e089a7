/*
 * Reply to a certificate document query that holds the matching documents. The explicit contract
 * Namespace and Name keep its serialized names fixed even if the class is renamed.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Documents
{
    [DataContract(Namespace = "http://wwww.vendor.example/dsm/td/service-documents/v1/",
        Name = "QueryCertificateDocumentsResponse")]
    public class QueryCertificateDocumentsResponse
    {
        /// <summary>
        /// An array of documents
        /// </summary>
        [DataMember]
        public CertificateDocumentInfo[] Documents { get; set; }
    }
}
