/*
 * Tracks one service document in a queue: its PDF and data file paths, the devices and service
 * tool it concerns, its status and type, and flags for canceled, printed and transferred. It also
 * keeps customer, device, model and provider values as strings alongside the PrimaryDevice
 * reference, and nothing here keeps those copies in step with the device. All state is held in
 * plain properties, so setting a flag does not change Status or LastUpdated. The code that sets a
 * flag must update those itself.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceDocumentQueue : DataEntityBase<IServiceDocumentQueue>, IServiceDocumentQueue
    {

        #region Properties Implementation
        public virtual String PdfPath { get; set; }


        public virtual String DataFilePath { get; set; }


        /// <summary>
        /// A third path field beside DataFilePath and FilePath; each is set on its own, and none is
        /// derived from another.
        /// </summary>
        public virtual String OriginalDataFilePath { get; set; }


        public virtual String SerialNumber
        {
            get;
            set;
        }


        public virtual String DocumentId
        {
            get;
            set;
        }


        public virtual IServiceDocumentStatus Status
        {
            get;
            set;
        }


        /// <summary>
        /// A DateTime reads DateTime.MinValue until set, and so does DateCreated.
        /// </summary>
        public virtual DateTime LastUpdated
        {
            get;
            set;
        }


        public virtual IDevice PrimaryDevice
        {
            get;
            set;
        }


        /// <summary>
        /// No list is created in this class, so this is null after construction and a list must be
        /// assigned before devices are added.
        /// </summary>
        public virtual IList<IDevice> SecondaryDevices
        {
            get;
            set;
        }


        public virtual IServiceTool ServiceTool
        {
            get; 
            set;
        }


        public virtual DateTime DateCreated
        {
            get;
            set;
        }


        public virtual String FilePath
        {
            get;
            set;
        }


        public virtual IServiceDocumentType ServiceDocumentType
        {
            get;
            set;
        }


        /// <summary>
        /// The three flags are independent and all start as false, so nothing here stops an entry
        /// from being both canceled and printed.
        /// </summary>
        public virtual Boolean IsCanceled
        {
            get;
            set;
        }


        public virtual Boolean IsPrinted
        {
            get;
            set;
        }


        public virtual Boolean IsTransferred
        {
            get;
            set;
        }


        public virtual String AlternateId { get; set; }


        public virtual String CustomerName { get; set; }


        public virtual String CustomerLocationNumber { get; set; }


        /// <summary>
        /// A string kept beside SerialNumber and PrimaryDevice; nothing here keeps them equal.
        /// </summary>
        public virtual String DeviceSerialNumber { get; set; }


        public virtual String ModelName { get; set; }


        public virtual String ServiceProviderNumber { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceDocumentQueue() { }
        #endregion
        /// <summary>
        /// Declared after the constructor, but it behaves like the other properties; this one and
        /// ServiceOrder are null until set.
        /// </summary>
        public virtual string AssignmentId { get; set; }
        public virtual string ServiceOrder { get; set; }
    }
}
