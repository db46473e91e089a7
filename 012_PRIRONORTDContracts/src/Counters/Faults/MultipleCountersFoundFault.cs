/*
 * Serializable fault detail whose only member is the counter name.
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
