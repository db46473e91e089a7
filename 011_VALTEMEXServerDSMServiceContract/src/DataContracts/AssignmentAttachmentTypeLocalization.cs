/*
 * Localized description of one attachment type with two- and three-letter language codes. Unlike
 * its sibling localization contracts, it also carries a Source string.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AssignmentAttachmentTypeLocalization
	{
		[DataMember]
		public string AssignmentAttachmentType { get; set; }

		[DataMember]
		public bool Deleted { get; set; }
		
		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int SequenceNumber { get; set; }

		/// <summary>
		/// Present only in this localization contract, not in the other localization types.
		/// </summary>
		[DataMember]
		public string Source { get; set; }

		[DataMember]
		public string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
