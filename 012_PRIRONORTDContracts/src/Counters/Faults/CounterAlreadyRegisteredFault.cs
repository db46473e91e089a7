/*
 * Serializable fault detail that carries only the affected counter's name.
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
