using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Class used to upload and download files from DSM node to SDM node.
	/// </summary>
	[DataContract]
	public class File
	{
		/// <summary>
		/// Content of the file.
		/// </summary>
		[DataMember]
		public byte[] Content { get; set; }

		/// <summary>
		/// Name of the file.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Type of the file.
		/// </summary>
		[DataMember]
		public FileType Type { get; set; }
	}
}
