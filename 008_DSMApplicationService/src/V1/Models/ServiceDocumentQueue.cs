/*
 * Plain data contract for a queued service document. It holds PDF, data-file and file paths,
 * device serial number and id, document id, status as a string, tool, document type, creation and
 * update times, and the canceled, printed and transferred flags. Id and DeviceId are long, unlike
 * the int ID in ServiceDataFile.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ServiceDocumentQueue
    {
        [DataMember]
        public string PdfPath { get; set; }
        [DataMember]
        public string DataFilePath { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public string DocumentId { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public DateTime LastUpdated { get; set; }
        [DataMember]
        public long DeviceId { get; set; }
        [DataMember]
        public ServiceTools ServiceTool { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public ServiceDocumentType ServiceDocumentType { get; set; }
        [DataMember]
        public bool IsCanceled { get; set; }
        [DataMember]
        public bool IsPrinted { get; set; }
        [DataMember]
        public bool IsTransferred { get; set; }
        [DataMember]
        public long Id { get; set; }
    }
}
