/*
 * Localized description of one action option for one language.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class LegalVerificationActionOptionLocalization
    {
        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Three strings together locate the option, the action name, the sales organisation code
        /// and the option name, mirroring the fields LegalVerificationActionOption carries.
        /// </summary>
        [DataMember]
        public string LegalVerificationAction
        {
            get;
            set;
        }

        [DataMember]
        public string SalesOrgCode
        {
            get;
            set;
        }

        [DataMember]
        public string LegalVerificationActionOption
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Both two-letter and three-letter language codes are sent with each row.
        /// </summary>
        [DataMember]
        public string TwoLetterLanguageCode
        {
            get;
            set;
        }

        [DataMember]
        public string ThreeLetterLanguageCode
        {
            get;
            set;
        }
    }
}
