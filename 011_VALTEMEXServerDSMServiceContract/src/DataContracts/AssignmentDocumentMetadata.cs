/*
 * Describes a document uploaded for an assignment. The first six members are IsRequired, so
 * deserialization fails if any is missing, while the checksum and length are optional.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Metadata for storing SDM documents on a Windows serverside file share.
	/// </summary>
	[DataContract]
	public class AssignmentDocumentMetadata
	{
		#region Fields

		[DataMember(IsRequired = true, Name = "AssignmentIdentifier")]
		public string AssignmentIdentifier;

		[DataMember(IsRequired = true, Name = "DocumentType")]
		public AssignmentDocumentType DocumentType;

		[DataMember(IsRequired = true, Name = "FileExtension")]
		public string FileExtension;

		[DataMember(IsRequired = true, Name = "FileName")]
		public string FileName;

		[DataMember(IsRequired = true, Name = "ServiceOrderIdentifier")]
		public string ServiceOrderIdentifier;

		[DataMember(IsRequired = true, Name = "TechnicianUsername")]
		public string TechnicianUsername;

		/// <summary>
		/// The wire name is "Checksum", which differs in case from the field name CheckSum; peers
		/// match on the wire name.
		/// </summary>
		[DataMember(IsRequired = false, Name = "Checksum")]
		public string CheckSum;

		/// <summary>
		/// Optional, so when it is absent the field keeps its default of 0.
		/// </summary>
		[DataMember(IsRequired = false, Name = "FileLength")]
		public long FileLength;

		#endregion
	}
}
