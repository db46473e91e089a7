/*
 * Serializable fault detail holding just the name of the counter involved.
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
