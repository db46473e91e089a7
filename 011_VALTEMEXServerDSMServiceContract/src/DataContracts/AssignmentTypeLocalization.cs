/*
 * Localized description of one assignment type. The type is referenced by string, and the language
 * is given in both two- and three-letter codes.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AssignmentTypeLocalization
	{
		[DataMember]
		public string AssignmentType { get; set; }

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
