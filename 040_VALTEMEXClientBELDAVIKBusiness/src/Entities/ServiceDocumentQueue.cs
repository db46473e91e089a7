/*
 * Tracks one queued service document. It holds file paths for the PDF and data files, status and
 * printed, canceled and transferred flags, the primary and secondary devices, the service tool,
 * the document type and customer and order identifiers. The constructor sets defaults, and
 * Validate then requires a serial number, non-default timestamps, a service tool and a document
 * type. It collects every failure instead of stopping at the first. A newly built instance does
 * not pass until SerialNumber, ServiceTool and ServiceDocumentType have been set.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ServiceDocumentQueue : EntityBase<IServiceDocumentQueue>, IServiceDocumentQueue
    {
        /// <summary>
        /// Starts the document as InProgress with every flag false and an empty device list. Both
        /// timestamps are set from the local clock by two separate DateTime.Now calls, so they may
        /// differ by a few ticks. SerialNumber starts as an empty string, not null, but
        /// IsNullOrEmpty in Validate rejects either.
        /// </summary>
        public ServiceDocumentQueue()
        {
            this.SecondaryDevices = new List<IDevice>();
            this.LastUpdated = DateTime.Now;
            this.DateCreated = DateTime.Now;
            this.IsPrinted = false;
            this.IsCanceled = false;
            this.IsTransferred = false;
            this.SerialNumber = string.Empty;
            this.Status = ServiceDocumentStatus.InProgress;
        }

        public string PdfPath { get; set; }
        public string DataFilePath { get; set; }
        public string OriginalDataFilePath { get; set; }
        public string SerialNumber { get; set; }
        public string DocumentId { get; set; }
        public ServiceDocumentStatus Status { get; set; }
        public DateTime LastUpdated { get; set; }
        public IDevice PrimaryDevice { get; set; }
        public List<IDevice> SecondaryDevices { get; set; }
        public IServiceTool ServiceTool { get; set; }
        public DateTime DateCreated { get; set; }
        public string FilePath { get; set; }
        public IServiceDocumentType ServiceDocumentType { get; set; }
        public bool IsCanceled { get; set; }
        public bool IsPrinted { get; set; }
        public bool IsTransferred { get; set; }
        public string AlternateId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerLocationNumber { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string ModelName { get; set; }
        public string ServiceProviderNumber { get; set; }
        public string AssignmentId { get; set; }
        public string ServiceOrder { get; set; }

        /// <summary>
        /// Starts from a valid result and clears IsValid for each failed check, adding a message
        /// with a fixed key for each. Example: a freshly built queue entry has SerialNumber "",
        /// timestamps set to now, and null ServiceTool and ServiceDocumentType. It therefore
        /// returns invalid with three messages: SerialNumberRequired, ServiceToolRequired and
        /// ServiceDocumentTypeRequired.
        /// </summary>
        public override ValidationResult Validate()
        {
            var result = new ValidationResult { IsValid = true };

            if (string.IsNullOrEmpty(this.SerialNumber))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "SerialNumberRequired", Message = "Serial Number is required" });
            }
            // default(DateTime) is DateTime.MinValue, so this check fails only when a caller has
            // reset the constructor's timestamp, not for any real date.
            if (this.LastUpdated == default(DateTime))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "LastUpdatedInvalid", Message = "Last Updated is invalid" });
            }
            if (this.DateCreated == default(DateTime))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "DateCreatedInvalid", Message = "Date Created is invalid" });
            }
            if (this.ServiceTool == null)
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "ServiceToolRequired", Message = "Service Tool is required" });
            }
            if (this.ServiceDocumentType == null)
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "ServiceDocumentTypeRequired", Message = "Service Document Type is required" });
            }

            return result;
        }
    }
}
