using System.IO;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Message contract to the service for upload to the SDM fileuploader endpoint
	/// </summary>
	[MessageContract]
	public class AssignmentDocumentMessage
	{
		#region Fields

		/// <summary>
		/// MustUnderstand makes a receiver that cannot process this header reject the message.
		/// Streamed WCF messages allow only one body member, so all metadata has to travel in
		/// headers.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public AssignmentDocumentMetadata Metadata;

		[MessageBodyMember(Order = 1)]
		public Stream DocumentStream;

		#endregion
	}
}
