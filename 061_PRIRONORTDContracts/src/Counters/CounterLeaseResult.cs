/*
 * Describes a lease on one counter, giving the app, counter name and global flag, the Guid
 * LeaseId, the counter value handed out and the LeasedTill time.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
    [DataContract]
    public class CounterLeaseResult
    {
        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public string CounterName { get; set; }

        [DataMember]
        public bool IsGlobal { get; set; }

        /// <summary>
        /// Same Guid kind that LeaseNotFoundFault carries when a lease id is unknown.
        /// </summary>
        [DataMember]
        public Guid LeaseId { get; set; }

        [DataMember]
        public int CounterValue { get; set; }

        [DataMember]
        public DateTime LeasedTill { get; set; }
    }
}
