/*
 * A setting value addressed by an application name plus two key strings, with an optional server
 * link and a technician-specific flag.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class ApplicationSetting
	{
		[DataMember]
		public string Application { get; set; }

		[DataMember]
		public string Key1 { get; set; }

		[DataMember]
		public string Key2 { get; set; }

		[DataMember]
		public long SequenceNumber { get; set; }

		[DataMember]
		public long? ServerID { get; set; }

		[DataMember]
		public bool TechnicianSpecific { get; set; }

		[DataMember]
		public string Value { get; set; }

		/// <summary>
		/// Nullable, so a setting with no recorded update time still serializes.
		/// </summary>
		[DataMember]
		public DateTime? LastUpdateTimeUtc { get; set; }
	}
}
