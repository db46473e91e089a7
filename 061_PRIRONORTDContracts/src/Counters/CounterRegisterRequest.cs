/*
 * Registration request with the same members as CounterInfoResult: app, counter name, global flag,
 * CurrentValue and nullable MinimumValue and MaximumValue.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
    public class CounterRegisterRequest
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
