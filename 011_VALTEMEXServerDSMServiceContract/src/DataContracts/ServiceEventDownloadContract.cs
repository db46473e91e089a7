/*
 * Flat download record for a service event, holding ids, customer location, event type, time
 * stamp, result, file name, sequence number, technician and document location. Its only
 * constructor assigns each of the ten arguments to its matching property, and ServiceEvent's copy
 * constructor reads it back.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceEventDownloadContract
    {
        /// <summary>
        /// There is no parameterless constructor, so code must supply every value.
        /// DataContractSerializer does not run constructors when it deserializes.
        /// </summary>
        public ServiceEventDownloadContract(long serverId, long deviceServerId, string customerLocationNumber,
            string eventType, DateTime timeStamp, bool? result, string fileName, long sequenceNumber,
            string technicianNumber, string documentLocation)
        {
            ServerId = serverId;
            DeviceServerId = deviceServerId;
            CustomerLocationNumber = customerLocationNumber;
            EventType = eventType;
            TimeStamp = timeStamp;
            Result = result;
            FileName = fileName;
            SequenceNumber = sequenceNumber;
            TechnicianNumber = technicianNumber;
            DocumentLocation = documentLocation;
        }

        [DataMember]
        public string CustomerLocationNumber { get; set; }

        [DataMember]
        public long DeviceServerId { get; set; }

        [DataMember]
        public string DocumentLocation { get; set; }

        [DataMember]
        public virtual string EventType { get; set; }

        [DataMember]
        public virtual string FileName { get; set; }

        /// <summary>
        /// Nullable, so an event can be sent with no result at all rather than false.
        /// </summary>
        [DataMember]
        public bool? Result { get; set; }

        /// <summary>
        /// Held as a long here but narrowed to int when copied into ServiceEvent.
        /// </summary>
        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public long ServerId { get; set; }

        [DataMember]
        public string TechnicianNumber { get; set; }

        [DataMember]
        public DateTime TimeStamp { get; set; }
    }
}
