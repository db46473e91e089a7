/*
 * Fault contract carrying the failure message of an event log request.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.EventLog.Faults {

	[DataContract]
	public class EventLogFailedFault {

		[DataMember]
		public string FailureMessage { get; set; }
	}
}
