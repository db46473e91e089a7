/*
 * Lookup record for one automatic weighing type: a code, a Deleted flag and a sequence number.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AutomaticWeighingType
	{
		[DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }

		[DataMember]
		public string Code { get; set; }
	}
}
