using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>
    /// One certificate document returned by a query. CertificateId may carry a sequence suffix
    /// after '-'.
    /// </summary>
    public class CertificateDocumentInfo
    {
        /// <summary>
        /// Certificate code (can contain the sequential number separated with '-')
        /// </summary>
        [DataMember]
        public string CertificateId { get; set; }

        /// <summary>
        /// Device id of the device emitted the certificate
        /// </summary>
        [DataMember]
        public int DeviceId { get; set; }

        /// <summary>
        /// Date and time of the last document modification
        /// </summary>
        [DataMember]
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The document status
        /// </summary>
        [DataMember]
        public ServiceDocumentStatus Status { get; set; }

        /// <summary>
        /// Associated files
        /// </summary>
        [DataMember]
        public CertificateDocumentFilesInfo FilesInfo { get; set; }
    }
}
