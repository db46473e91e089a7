/*
 * Fault detail carrying the Guid of a lease that was not found.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Faults
{
    [DataContract]
    public class LeaseNotFoundFault
    {
        [DataMember]
        public Guid LeaseId { get; set; }
    }
}
