/*
 * Data contract for one event log entry: a type string, a UTC timestamp and the event data as
 * text.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.EventLog {

    [DataContract]
    public class EventLogRequest {

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public System.DateTime UtcDateStamp { get; set; }

        [DataMember]
        public string EventData { get; set; }
    }
}
