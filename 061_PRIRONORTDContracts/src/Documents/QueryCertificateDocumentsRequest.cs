using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>
    /// Explicit Namespace and Name fix the wire contract, so renaming this class or moving it to
    /// another namespace does not change the XML.
    /// </summary>
    [DataContract(Namespace = "http://wwww.vendor.example/dsm/td/service-documents/v1/",
        Name = "QueryCertificateDocumentsRequest")]
    public class QueryCertificateDocumentsRequest
    {
        /// <summary>
        /// List of certificate ids to query
        /// </summary>
        [DataMember]
        public string[] CertficateCodes { get; set; }

        /// <summary>
        /// Device id to query
        /// </summary>
        [DataMember]
        public int? DeviceId { get; set; }

        /// <summary>
        /// Lowest modification date to query
        /// </summary>
        [DataMember]
        public DateTime? ModifiedDateFrom { get; set; }

        /// <summary>
        /// Highest modification date to query
        /// </summary>
        [DataMember]
        public DateTime? ModifiedDateTo { get; set; }

        /// <summary>
        /// true - transferred, false - not transferred
        /// </summary>
        [DataMember]
        public bool?  Transferred { get; set; }

        /// <summary>
        /// true - printed, false - not printed
        /// </summary>
        [DataMember]
        public bool? Printed { get; set; }

        /// <summary>
        /// Status of the document 
        /// </summary>
        [DataMember]
        public ServiceDocumentStatuses Status { get; set; } = ServiceDocumentStatuses.Any;
    }
}
