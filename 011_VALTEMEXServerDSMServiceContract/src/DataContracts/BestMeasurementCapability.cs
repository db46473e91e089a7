/*
 * A capability row for one service provider and weight class. The coefficient and maximum are
 * decimals, so they keep exact base-10 digits.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class BestMeasurementCapability
	{
		[DataMember]
		public decimal Coefficient { get; set; }

		[DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public decimal Maximum { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }

		[DataMember]
		public string ServiceProvider { get; set; }

		[DataMember]
		public string WeightClass { get; set; }
	}
}
