/*
 * Localized description of one instrument type for one language, with both two-letter and
 * three-letter language codes.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class InstrumentTypeLocalization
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
        /// Holds the type as a string rather than an InstrumentType object, so the link to the base
        /// entry is only by value and is not checked here.
        /// </summary>
        [DataMember]
        public string InstrumentType
        {
            get;
            set;
        }

        [DataMember]
        public int SequenceNumber
        {
            get;
            set;
        }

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
