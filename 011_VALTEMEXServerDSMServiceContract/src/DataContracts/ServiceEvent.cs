/*
 * Represents a service event together with its tasks and the provider territories it concerns,
 * serializable as a data contract and with [Serializable]. It is built empty for deserializers or
 * copied from a ServiceEventDownloadContract, which maps FileName to File and TechnicianNumber to
 * TechnicianId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceEvent
    {
        public ServiceEvent() { }

        /// <summary>
        /// Copies nine values from the download record. CustomerLocationNumber is not carried over,
        /// and ServiceProviders and ServiceTasks stay null until set. A null item throws
        /// NullReferenceException.
        /// </summary>
        public ServiceEvent(ServiceEventDownloadContract item )
        {
            ServerId = item.ServerId;
            DeviceServerId = item.DeviceServerId;
            EventType = item.EventType;
            TimeStamp = item.TimeStamp;
            File = item.FileName;
            Result = item.Result;
            // The explicit long-to-int cast wraps in an unchecked context, e.g. 2147483648 becomes
            // -2147483648.
            SequenceNumber = (int)item.SequenceNumber;
            TechnicianId = item.TechnicianNumber;
            DocumentLocation = item.DocumentLocation;
        }

        [DataMember]
        public virtual long DeviceServerId { get; set; }

        [DataMember]
        public virtual string DocumentLocation { get; set; }

        [DataMember]
        public virtual string EventType { get; set; }

        [DataMember]
        public virtual string File { get; set; }

        [DataMember]
        public virtual bool? Result { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual long? ServerId { get; set; }

        [DataMember]
        public virtual IList<ServiceTerritoryData> ServiceProviders { get; set; }

        /// <summary>
        /// Each ServiceTask in this list can point back to its event through its Event property.
        /// </summary>
        [DataMember]
        public virtual IList<ServiceTask> ServiceTasks { get; set; }

        [DataMember]
        public virtual string TechnicianId { get; set; }

        [DataMember]
        public virtual DateTime TimeStamp { get; set; }
    }
}
