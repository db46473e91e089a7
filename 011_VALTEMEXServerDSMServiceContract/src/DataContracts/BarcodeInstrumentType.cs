/*
 * Lookup record for a barcode instrument type. Its key property is named
 * BarcodeInstrumentTypeCode, the same name the localization contract uses.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class BarcodeInstrumentType
	{
        [DataMember]
        public string BarcodeInstrumentTypeCode { get; set; }
        [DataMember]
		public bool Deleted { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }
	}
}
