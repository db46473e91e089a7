/*
 * Pairs a status and a substatus with a timestamp. It has no DataContract attribute, so it
 * serializes as a plain type using its public properties.
 */
using System;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	public class AssignmentStatusHistoryContract
	{
		#region Properties

		public AssignmentStatusContract Status { get; set; }

		public AssignmentSubStatusContract SubStatus { get; set; }

		public DateTime TimeStamp { get; set; }

		#endregion
	}
}
