using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
	/// <summary>
	/// Service response class containing data from the search operation on the DSM node.
	/// </summary>
	[DataContract]
	[Serializable]
	public class DeviceIBaseSearchResponse : IBaseSearchResponse
	{
		#region Properties

		/// <summary>
		/// Gets or sets the Devices.
		/// </summary>
		/// <value>
		/// The Devices.
		/// </value>
		[DataMember]
		public IEnumerable<DeviceHeader> Devices { get; set; }

		/// <summary>
		/// Gets or sets the total number of records.
		/// </summary>
		/// <value>
		/// The total records count.
		/// </value>
		[DataMember]
		public int TotalRecordsCount { get; set; }

		#endregion
	}
}
