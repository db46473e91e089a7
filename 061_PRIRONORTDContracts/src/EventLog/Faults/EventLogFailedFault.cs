/*
 * Fault detail carrying the message of a failed event log write.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.EventLog.Faults
{
    [DataContract]
    public class EventLogFailedFault
    {
        [DataMember]
        public string FailureMessage { get; set; }
    }
}
