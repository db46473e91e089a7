/*
 * Fault detail naming a counter whose name matched more than one counter.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Faults
{
    [DataContract]
    public class MultipleCountersFoundFault
    {
        [DataMember]
        public string CounterName { get; set; }
    }
}
