/*
 * Serializable fault detail that identifies a lease solely by its Guid.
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
