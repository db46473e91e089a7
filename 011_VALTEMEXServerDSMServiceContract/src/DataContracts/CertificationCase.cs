/*
 * A certification case entry. SequenceNumber and ServerId are nullable here, unlike most contracts
 * in this set, so either may be absent.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class CertificationCase
	{
		[DataMember]
		public string CaseNumber { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		[DataMember]
		public bool IsDeleted { get; set; }

		[DataMember]
		public long? SequenceNumber { get; set; }

		[DataMember]
		public int? ServerId { get; set; }
	}
}
