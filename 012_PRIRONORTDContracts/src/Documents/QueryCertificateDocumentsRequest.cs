/*
 * Query contract for certificate documents, with optional filters and an explicit data contract
 * namespace and name.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Documents
{
    [DataContract(Namespace = "http://wwww.contracts.example/dsm/td/service-documents/v1/", Name ="QueryCertificateDocumentsRequest")]
    public class QueryCertificateDocumentsRequest
    {
        [DataMember]
        public string[] CertficateCodes { get; set; }

        [DataMember]
        public int? DeviceId { get; set; }

        [DataMember]
        public DateTime? ModifiedDateFrom { get; set; }

        [DataMember]
        public DateTime? ModifiedDateTo { get; set; }

        /// <summary>
        /// Defaults to Any when built with new; DataContractSerializer runs no initializers on
        /// deserialization, so an omitted Status arrives as the enum's default value.
        /// </summary>
        [DataMember]
        public ServiceDocumentStatuses Status { get; set; } = ServiceDocumentStatuses.Any;

        [DataMember]
        public bool? Transferred { get; set; }

        [DataMember]
        public bool? Printed { get; set; }
    }
}
