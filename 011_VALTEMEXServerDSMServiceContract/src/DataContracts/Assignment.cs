/*
 * A transfer record for one service assignment. Raw XML payloads for the assignment, CSA data and
 * email travel as strings beside flattened customer and scheduling fields.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class Assignment
	{
		[DataMember]
		public string AssignmentXml { get; set; }

		[DataMember]
		public string CSAAssignmentIdentifier { get; set; }

		[DataMember]
		public string CSAServiceOrderIdentifier { get; set; }

		[DataMember]
		public string CSAXml { get; set; }

		[DataMember]
		public string EmailXml { get; set; }

		[DataMember]
		public string CustomerAddress { get; set; }

		[DataMember]
		public string CustomerCity { get; set; }

		[DataMember]
		public string CustomerName { get; set; }

		[DataMember]
		public string CustomerLocationNumber { get; set; }

		[DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public long Duration { get; set; }

		/// <summary>
		/// ETA is a non-nullable DateTime, so it always carries a value, which is DateTime.MinValue
		/// if it is never set.
		/// </summary>
		[DataMember]
		public DateTime ETA { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }

		[DataMember]
		public string WorkDescription { get; set; }

		/// <summary>
		/// Unlike ETA, this date is nullable and may be sent empty.
		/// </summary>
		[DataMember]
		public DateTime? CsaDate { get; set; }
	}
}
