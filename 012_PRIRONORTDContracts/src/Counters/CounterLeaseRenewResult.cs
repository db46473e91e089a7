/*
 * Data contract carrying a renewal outcome flag and an optional new lease expiry time.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters {

	[DataContract]
	public class CounterLeaseRenewResult {

		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public DateTime? LeasedTill { get; set; }
	}
}
