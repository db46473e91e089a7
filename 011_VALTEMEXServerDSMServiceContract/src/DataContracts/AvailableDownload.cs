/*
 * Reports how many items of one EntityType are available, as a count paired with that type.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AvailableDownload
	{
		#region properties

		[DataMember]
		public int Count { get; set; }

		[DataMember]
		public EntityType EntityType { get; set; }

		#endregion
	}
}
