/*
 * Describes one assignment status, including whether it is a final status. The only constructor
 * takes all four values.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AssignmentStatusContract
	{
		/// <summary>
		/// No parameterless constructor exists, but DataContractSerializer does not call
		/// constructors, so deserialization still works.
		/// </summary>
		public AssignmentStatusContract(long id, string code, string description, bool isFinalStatus)
		{
			Id = id;
			Code = code;
			Description = description;
			IsFinalStatus = isFinalStatus;
		}

		#region Properties
		[DataMember]
		public string Code { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public long Id { get; set; }
		[DataMember]
		public bool IsFinalStatus { get; set;  }

		#endregion
	}
}
