/*
 * Response contract for a certificate document query: an array of CertificateDocumentInfo entries,
 * each with a status, a modification date, primary and secondary device summaries, customer
 * details and file paths. Only the outer response class carries a DataContract attribute with an
 * explicit namespace and name.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Documents
{
    [DataContract(Namespace = "http://wwww.contracts.example/dsm/td/service-documents/v1/", Name = "QueryCertificateDocumentsResponse")]
    public class QueryCertificateDocumentsResponse
    {
       /// <summary>
       /// Null when the element is absent from the message, so callers should check it before
       /// iterating.
       /// </summary>
       [DataMember]
       public CertificateDocumentInfo[] Documents { get; set; }
    }

    public class CertificateDocumentInfo
    {
        [DataMember]
        public string CertificateId { get; set; }

        [DataMember]
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// ServiceDocumentStatus is a different type from the ServiceDocumentStatuses filter used
        /// on the request.
        /// </summary>
        [DataMember]
        public ServiceDocumentStatus Status { get; set; }

        [DataMember]
        public ServiceDocumentDeviceInfo DeviceInfo { get; set; }

        [DataMember]
        public ServiceDocumentCustomerInfo CustomerInfo { get; set; }

        [DataMember]
        public CertificateDocumentFilesInfo FilesInfo { get; set; }

        /// <summary>
        /// Reuses the same device summary shape as DeviceInfo for additional devices.
        /// </summary>
        [DataMember]
        public ServiceDocumentDeviceInfo[] SecondaryDevices { get; set; }
    }

    /// <summary>
    /// Groups three file paths of a certificate: main data, transformed data and report.
    /// </summary>
    public class CertificateDocumentFilesInfo
    {
        [DataMember]
        public string MainDataFilePath { get; set; }

        [DataMember]
        public string TransformedDataFilePath { get; set; }

        [DataMember]
        public string ReportFilePath { get; set; }
    }

    public class ServiceDocumentCustomerInfo
    {
        [DataMember]
        public string LocationNumber { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Device summary shared by DeviceInfo and SecondaryDevices.
    /// </summary>
    public class ServiceDocumentDeviceInfo
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ModelName { get; set; }

        [DataMember]
        public string ModelType { get; set; }
    }
}
