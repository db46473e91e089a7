/*
 * Holds the objects that the service document queries fill: a queue entry plus its device,
 * customer and file path parts. Dapper builds each part as a separate object from one row and
 * attaches it to the queue entry.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;

namespace DSMApplication.Service.V1.DataAccess
{
#pragma warning disable SA1402 // FileMayOnlyContainASingleClass
    public class ServiceDocumentQueue
    {
        public int QueueId { get; set; }

        public string DocumentId { get; set; }

        public string DocumentType { get; set; }

        /// <summary>
        /// Filled from the integer ServiceDocumentStatusID column, which Dapper converts to the
        /// enum.
        /// </summary>
        public ServiceDocumentStatus DocumentStatus { get; set; }

        public string ServiceTool { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime LastUpdated { get; set; }

        public bool Canceled { get; set; }

        public bool Printed { get; set; }

        public bool Transferred { get; set; }

        public ServiceDocumentDevice Device  { get; set; }

        public ServiceDocumentCustomer Customer { get; set; }

        public ServiceDocumentPaths DocumentPaths { get; set; }
    }

    public class ServiceDocumentCustomer
    {
        public string LocationNumber { get; set; }

        public string Name { get; set; }
    }

    public class ServiceDocumentDevice
    {
        /// <summary>
        /// Only the ServiceDocumentToDevice query selects QueueId. The queue query's device columns
        /// have no QueueId, so it stays 0 there.
        /// </summary>
        public int QueueId { get; set; }

        /// <summary>
        /// Filled from a column named Id, or from DeviceId once the type map strips the prefix.
        /// </summary>
        public int Id { get; set; }

        public string SerialNumber { get; set; }

        public string ModelName { get; set; }

        public string ModelType { get; set; }
    }

    public class ServiceDocumentPaths
    {
        public string FilePath { get; set; }

        public string PdfFilePath { get; set; }

        public string DataFilePath { get; set; }

        public string OriginalDataFilePath { get; set; }
    }
#pragma warning restore SA1402 // FileMayOnlyContainASingleClass
}
