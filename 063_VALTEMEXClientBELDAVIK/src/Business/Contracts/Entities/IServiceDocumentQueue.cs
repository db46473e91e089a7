/*
 * Contract for a queued service document: its PDF and data file paths, identifiers, status and
 * timestamps, a primary device with a list of secondary devices, and the service tool and document
 * type. It also carries cancelled, printed and transferred flags and copies of customer, device
 * and model details as plain strings.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceDocumentQueue : IEntity<IServiceDocumentQueue>
    {
        string PdfPath { get; set; }
        string DataFilePath { get; set; }
        string OriginalDataFilePath { get; set; }
        string SerialNumber { get; set; }
        string DocumentId { get; set; }
        ServiceDocumentStatus Status { get; set; }
        DateTime LastUpdated { get; set; }
        IDevice PrimaryDevice { get; set; }
        List<IDevice> SecondaryDevices { get; set; }
        IServiceTool ServiceTool { get; set; }
        DateTime DateCreated { get; set; }
        string FilePath { get; set; }
        IServiceDocumentType ServiceDocumentType { get; set; }
        bool IsCanceled { get; set; }
        bool IsPrinted { get; set; }
        bool IsTransferred { get; set; }
        string AlternateId { get; set; }
        string CustomerName { get; set; }
        string CustomerLocationNumber { get; set; }
        /// <summary>
        /// A string copy kept apart from the PrimaryDevice reference and from the document's own
        /// SerialNumber.
        /// </summary>
        string DeviceSerialNumber { get; set; }
        string ModelName { get; set; }
        string ServiceProviderNumber { get; set; }
    }
}
