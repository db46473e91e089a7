/*
 * Serializable counter log entry with a UTC timestamp, where the value and event data are strings.
 * CounterLogResult adds nothing and serializes the same members.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Logging
{
	[DataContract]
	public class CounterLogRequest
	{
		[DataMember]
		public string CounterName { get; set; }
		[DataMember]
		public string Operation { get; set; }
		[DataMember]
		public DateTime UtcDateStamp { get; set; }
		[DataMember]
		public string Value { get; set; }
		[DataMember]
		public string EventData { get; set; }
	}

	[DataContract]
	public class CounterLogResult : CounterLogRequest
	{

	}
}
