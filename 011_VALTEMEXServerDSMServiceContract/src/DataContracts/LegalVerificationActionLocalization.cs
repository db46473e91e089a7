/*
 * Localized description of one legal verification action for one language.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class LegalVerificationActionLocalization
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
        /// Together with SalesOrgCode, this plain string names the parent action, matching the two
        /// fields LegalVerificationAction carries.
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
        public long SequenceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Both language codes are sent; neither is checked against Language here.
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
