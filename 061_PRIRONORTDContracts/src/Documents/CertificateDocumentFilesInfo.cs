using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>
    /// File paths belonging to one certificate. Which of them is filled depends on the certificate
    /// kind.
    /// </summary>
    public class CertificateDocumentFilesInfo
    {
        /// <summary>
        /// The certificate's main XML. Required for the API4 certificates 
        /// </summary>
        [DataMember]
        public string MainDataFilePath { get; set; }



        /// <summary>
        /// The certificate's bypassed XML. Required for the API3 certificates 
        /// </summary>
        [DataMember]
        public string TransformedDataFilePath { get; set; }

        /// <summary>
        /// Certificate's pdf report
        /// </summary>
        [DataMember]
        public string ReportFilePath { get; set; }
    }
}
