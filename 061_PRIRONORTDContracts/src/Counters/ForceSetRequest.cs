/*
 * Sets a counter, identified by app, name and global flag, directly to CounterValue, with a
 * free-text Reason sent alongside.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
    [DataContract]
    public class ForceSetRequest
    {
        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public string CounterName { get; set; }

        [DataMember]
        public bool IsGlobal { get; set; }

        [DataMember]
        public int CounterValue { get; set; }

        [DataMember]
        public string Reason { get; set; }
    }
}
