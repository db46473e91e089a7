using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
	/// <summary>
	/// Internal parameters to request on the DSM node.
	/// </summary>
	[DataContract]
	[Serializable]
	public class CustomerIBaseSearchRequest
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name of the customer.
		/// </summary>
		/// <value>
		/// The name of the customer.
		/// </value>
		[DataMember]
		public string CustomerName { get; set; }

		/// <summary>
		/// Gets or sets the Customer Location number.
		/// </summary>
		/// <value>
		/// The Customer Location number.
		/// </value>
		[DataMember]
		public string CustomerLocationNumber { get; set; }

		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>
		/// The serial number.
		/// </value>
		[DataMember]
		public string SerialNumber { get; set; }

		/// <summary>
		/// Gets or sets the customer asset number.
		/// </summary>
		/// <value>
		/// The customer asset number.
		/// </value>
		[DataMember]
		public string AssetNumber { get; set; }

		/// <summary>
		/// Gets or sets the starting record number.
		/// </summary>
		/// <value>
		/// From record number.
		/// </value>
		[DataMember]
		public int FromRecord { get; set; }

		/// <summary>
		/// Gets or sets the TO record number.
		/// </summary>
		/// <value>
		/// To record number.
		/// </value>
		[DataMember]
		public int ToRecord { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of records to get from the local database
		/// </summary>
		[DataMember]
		public int MaxResultNumber { get; set; } = -1;

		/// <summary>
		/// Gets or sets the technician number.
		/// </summary>
		/// <value>
		/// The technician number.
		/// </value>
		[DataMember]
		public string TechnicianNumber { get; set; }

		/// <summary>
		/// Gets or sets whether the technician is a direct technician.
		/// </summary>
		/// <value>
		/// Returns true is the technician is direct; false otherwise.
		/// </value>
		[DataMember]
		public bool IsTechnicianDirect { get; set; }

		#endregion
	}
}
