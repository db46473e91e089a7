/*
 * Localized description of one break-fix component. The component is referenced by string, and the
 * language is given in both two- and three-letter codes.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class BreakFixComponentLocalization
	{
		[DataMember]
		public string BreakFixComponent { get; set; }

		[DataMember]
		public bool Deleted { get; set; }
		
		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }

		[DataMember]
		public string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
