/*
 * Customer search results: the matching customer headers plus a separate TotalRecordsCount. The
 * class implements IBaseSearchResponse, as the device search response does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
	[DataContract]
	[Serializable]
	public class CustomerIBaseSearchResponse : IBaseSearchResponse
	{
		#region Properties
		[DataMember]
		public IEnumerable<CustomerHeader> Customers { get; set; }

		[DataMember]
		public int TotalRecordsCount { get; set; }

		#endregion
	}
}
