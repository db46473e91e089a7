/*
 * Lookup record for one assignment type: a code, a Deleted flag and a sequence number.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AssignmentType
	{
		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }
	}
}
