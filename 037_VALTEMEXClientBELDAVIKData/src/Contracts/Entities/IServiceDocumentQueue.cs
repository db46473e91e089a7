/*
 * Declares a queued service document: its file paths, identifiers, status, primary and secondary
 * devices, service tool, creation and update times, and flags for cancelled, printed and
 * transferred.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceDocumentQueue entity.
    /// </summary>
    public interface IServiceDocumentQueue : IEntity, IEntity<IServiceDocumentQueue>
    {
        String PdfPath { get; set; }
        String DataFilePath { get; set; }
        String OriginalDataFilePath { get; set; }
        String SerialNumber { get; set; }
        String DocumentId { get; set; }
        IServiceDocumentStatus Status { get; set; }
        DateTime LastUpdated { get; set; }
        IDevice PrimaryDevice { get; set; }
        /// <summary>
        /// Secondary devices are a list, beside the single PrimaryDevice reference.
        /// </summary>
        IList<IDevice> SecondaryDevices { get; set; }
        IServiceTool ServiceTool { get; set; }
        DateTime DateCreated { get; set; }
        String FilePath { get; set; }
        IServiceDocumentType ServiceDocumentType { get; set; }
        Boolean IsCanceled { get; set; }
        Boolean IsPrinted { get; set; }
        Boolean IsTransferred { get; set; }
        String AlternateId { get; set; }
        /// <summary>
        /// Customer and device details are also kept here as plain strings, alongside the
        /// PrimaryDevice entity.
        /// </summary>
        String CustomerName { get; set; }
        String CustomerLocationNumber { get; set; }
        String DeviceSerialNumber { get; set; }
        String ModelName { get; set; }
        String ServiceProviderNumber { get; set; }
        string AssignmentId { get; set; }
        string ServiceOrder { get; set; }
    }
}
