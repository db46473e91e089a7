/*
 * One substatus of an assignment, with its parent status held only as a long StatusId. Like the
 * status contract, its sole constructor requires every value.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AssignmentSubStatusContract
	{
		/// <summary>
		/// DataContractSerializer bypasses this constructor when it deserializes, so it needs no
		/// parameterless one.
		/// </summary>
		public AssignmentSubStatusContract(long id, long statusId, string code, string description)
		{
			Id = id;
			StatusId = statusId;
			Code = code;
			Description = description;
		}

		#region Properties
		[DataMember]
		public string Code { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public long Id { get; set; }
		[DataMember]
		public long StatusId { get; set;  }

		#endregion
	}
}
