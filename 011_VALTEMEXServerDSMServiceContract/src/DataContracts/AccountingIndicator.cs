/*
 * A serializable record for one accounting indicator. All four properties are data members, so all
 * of them cross the service boundary.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AccountingIndicator
	{
		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }
	}
}
