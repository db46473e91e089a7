/*
 * Log entry for a counter operation with a timestamp. Value and EventData are strings, so numbers
 * or extra data must be turned into text before sending.
 */
using System;
using System.Runtime.Serialization;


namespace PRIRONOR.TD.Contracts.Counters.Logging
{
    [DataContract]
    public class CounterLogRequest
    {
        [DataMember]
        public string CounterName { get; set; }

        [DataMember]
        public string Operation { get; set; }

        [DataMember]
        public DateTime UtcDateStamp { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string EventData { get; set; }
    }
}
