using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Explicit values start at 1, so a zero or unset value matches no status.
    /// </summary>
    public enum ServiceDocumentStatus
    {
        InProgress = 1, Finished = 2, Suspended = 3,
        // The names DSMApplication.Service uses for the document queue and the document repository; a new entry
        // starts initialized, which is New below.
        Initialized = New, Processing = InProgress, Processed = Finished, Sealed = 4, NotProcessable = 5,
        // The states DSMServiceDocuments' queue writer gives a V2 document before and after it is created.
        PendingDocumentCreation = 6, PendingRemoteOperation = 7,
        // The names DSM's MyWork tab uses: a document created and not yet taken up in a tool, and a finished one.
        New = 8, Complete = Finished
    }

    /// <summary>
    /// Local record of a service document and the files, devices and customer details it is tied
    /// to.
    /// </summary>
    [ContractClass(typeof(ServiceDocumentQueueContracts))]
    public interface IServiceDocumentQueue : IEntity<IServiceDocumentQueue>
    {
        string PdfPath { get; set; }

        string DataFilePath { get; set; }

        /// <summary>
        /// Kept next to DataFilePath so the data file as first produced stays available.
        /// </summary>
        string OriginalDataFilePath { get; set; }

        string SerialNumber { get; set; }
        
        string DocumentId { get; set; }
        
        ServiceDocumentStatus Status { get; set; }
        
        DateTime LastUpdated { get; set; }
        
        IDevice PrimaryDevice { get; set; }
        
        /// <summary>
        /// Devices beyond PrimaryDevice covered by the same document.
        /// </summary>
        List<IDevice> SecondaryDevices { get; set; }

        IServiceTool ServiceTool { get; set; }
        
        DateTime DateCreated { get; set; }

        string FilePath { get; set; }

        IServiceDocumentType ServiceDocumentType { get; set; }

        /// <summary>
        /// Canceled, printed and transferred are separate flags, not part of Status.
        /// </summary>
        bool IsCanceled { get; set; }
        
        bool IsPrinted { get; set; }

        bool IsTransferred { get; set; }

        string AlternateId { get; set; }

        string CustomerName { get; set; }

        string CustomerLocationNumber { get; set; }
        
        string DeviceSerialNumber { get; set; }
        
        string ModelName { get; set; }
        
        string ServiceProviderNumber { get; set; }

        string AssignmentId { get; set; }

        string ServiceOrder { get; set; }
    }
}
