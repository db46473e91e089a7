/*
 * A log entry record sent through the service. It carries both [Serializable] and [DataContract],
 * so serializers that honor either attribute can handle it.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[Serializable]
	[DataContract]
	public class ActivityLog
	{
		[DataMember]
		public string AreaOccurred { get; set; }

		[DataMember]
		public long Id { get; set; }

		[DataMember]
		public bool IsError { get; set; }

		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public string ServiceTool { get; set; }

		[DataMember]
		public DateTime TimeStamp { get; set; }
	}
}
