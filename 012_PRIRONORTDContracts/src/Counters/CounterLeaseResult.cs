using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters {
	/// <summary>
	/// Represents a lease the client application has
	/// been granted on this counter instance
	/// </summary>
	[DataContract]
	public class CounterLeaseResult {

		/// <summary>
		/// Unique application identifier
		/// </summary>
		[DataMember]
		public string AppName { get; set; }

		/// <summary>
		/// Counter unique name in a scope of the given application
		/// </summary>
		[DataMember]
		public string CounterName { get; set; }

		/// <summary>
		/// <c>true</c> if counter is <c>global</c>, <c>false</c>
		/// when counter is <c>local</c>
		/// </summary>
		[DataMember]
		public bool IsGlobal { get; set; }

		/// <summary>
		/// Unique identifier of lease for that counter
		/// </summary>
		[DataMember]
		public Guid LeaseId { get; set; }

		/// <summary>
		/// Value leased for this lease
		/// </summary>
		[DataMember]
		public int CounterValue { get; set; }

		/// <summary>
		/// Lease expiration time
		/// </summary>
		[DataMember]
		public DateTime LeasedTill { get; set; }
	}
}
