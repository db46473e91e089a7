/*
 * Fault detail naming the counter that could not be found.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Faults
{
    [DataContract]
    public class CounterNotFoundFault
    {
        [DataMember]
        public string CounterName { get; set; }
    }
}
