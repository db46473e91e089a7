/*
 * Renewal reply: a success flag plus a nullable LeasedTill that may be absent.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
    [DataContract]
    public class CounterLeaseRenewResult
    {
        [DataMember]
        public bool Success { get; set; }
        [DataMember]
        public DateTime? LeasedTill { get; set; }
    }
}
