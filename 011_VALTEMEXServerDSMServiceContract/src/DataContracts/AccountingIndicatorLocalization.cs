/*
 * Holds a localized description for one accounting indicator, keyed by a language code in both
 * two- and three-letter form.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	[DataContract]
	public class AccountingIndicatorLocalization
	{
		/// <summary>
		/// The parent indicator is referenced by a plain string, not by an AccountingIndicator
		/// object.
		/// </summary>
		[DataMember]
		public string AccountingIndicator { get; set; }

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
