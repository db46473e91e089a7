/*
 * Serializable fault detail whose sole member is a failure message string.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Logging.Faults
{
	[DataContract]
	public class CounterLogFailedFault
	{
		[DataMember]
		public string FailureMessage { get; set; }
	}
}
