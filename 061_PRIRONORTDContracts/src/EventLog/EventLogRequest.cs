using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.EventLog
{
    /// <summary>
    /// One sensor event to log. Callers must convert UtcDateStamp to UTC before sending.
    /// </summary>
    [DataContract]
    public class EventLogRequest
    {
        /// <summary>
        /// The sensor event type.
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// The time stamp normalized to UTC.
        /// </summary>
        [DataMember]
        public DateTime UtcDateStamp { get; set; }

        /// <summary>
        /// Extra data associated with the event.
        /// </summary>
        [DataMember]
        public string EventData { get; set; }
    }
}
