/*
 * Localized description of one dimensioner type for one language, with both a two-letter and a
 * three-letter language code.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class DimensionerTypeLocalization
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
        /// Holds the parent as a plain string rather than a DimensionerType object, so the two stay
        /// separate on the wire and no link between them is checked here.
        /// </summary>
        [DataMember]
        public string DimensionerType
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
