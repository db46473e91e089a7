/*
 * Represents one service document queued in the program, with its PDF, data and original data file
 * paths, its devices, its type and its printed, canceled and transferred flags. The constructor
 * gives it a usable starting state. Validate then reports every missing required value at once
 * rather than stopping at the first.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class ServiceDocumentQueue : EntityBase<IServiceDocumentQueue>, IServiceDocumentQueue
    {
        public ServiceDocumentQueue()
        {
            // Starts as an empty list rather than null, so callers can add secondary devices
            // without a null check.
            this.SecondaryDevices = new List<IDevice>();
            // Both timestamps take the local time at construction. They therefore pass the
            // default-DateTime checks in Validate unless they are later overwritten with
            // default(DateTime).
            this.LastUpdated = DateTime.Now;
            this.DateCreated = DateTime.Now;
            this.IsPrinted = false;
            this.IsCanceled = false;
            this.IsTransferred = false;
            // Empty rather than null. string.IsNullOrEmpty still rejects it, so a freshly built
            // instance fails validation until a serial number is set.
            this.SerialNumber = string.Empty;
            // Every new queue entry begins InProgress.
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
        /// <summary>
        /// Validates the data in the entity.
        /// </summary>
        /// <returns>
        /// The validation result, valid unless a required value is missing or invalid.
        /// </returns>
        public override ValidationResult Validate()
        {
            // Starts valid, and each failing check independently clears IsValid and adds its own
            // keyed message. For example, a new instance with only ServiceTool set returns two
            // messages: SerialNumberRequired and ServiceDocumentTypeRequired.
            ValidationResult results = new ValidationResult { IsValid = true };
            if (string.IsNullOrEmpty(this.SerialNumber))
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "SerialNumberRequired", Message = "Serial Number is required" });
            }

            // A default DateTime means the value was never assigned or was reset, not a real
            // timestamp.
            if (this.LastUpdated == default(DateTime))
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "LastUpdatedInvalid", Message = "Last Updated is invalid" });
            }

            if (this.DateCreated == default(DateTime))
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "DateCreatedInvalid", Message = "Date Created is invalid" });
            }

            // ServiceTool and ServiceDocumentType are only checked for null. Their own contents
            // are not validated here.
            if (this.ServiceTool == null)
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "ServiceToolRequired", Message = "Service Tool is required" });
            }

            if (this.ServiceDocumentType == null)
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "ServiceDocumentTypeRequired", Message = "Service Document Type is required" });
            }

            return results;
        }
    }
}
