/*
 * Serializable snapshot of one counter: owning app, name, global flag, current value, and nullable
 * MinimumValue and MaximumValue that are left null when no value was sent.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
    [DataContract]
    public class CounterInfoResult
    {
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string CounterName { get; set; }
        [DataMember]
        public bool IsGlobal { get; set; }
        [DataMember]
        public int CurrentValue { get; set; }

        [DataMember]
        public int? MinimumValue { get; set; }
        [DataMember]
        public int? MaximumValue { get; set; }
    }
}
