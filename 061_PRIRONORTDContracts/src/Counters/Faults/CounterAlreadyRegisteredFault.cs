/*
 * Fault detail naming a counter that registration found already present.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Faults
{
    [DataContract]
    public class CounterAlreadyRegisteredFault
    {
        [DataMember]
        public string CounterName { get; set; }
    }
}
