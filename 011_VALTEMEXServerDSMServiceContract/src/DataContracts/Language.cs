/*
 * One language entry with a description, int order number, deletion flag, and both its
 * three-letter and two-letter codes; the localization contracts carry the same kinds of codes as
 * plain strings.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class Language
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

        [DataMember]
        public int SequenceNumber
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

        [DataMember]
        public string TwoLetterLanguageCode
        {
            get;
            set;
        }
    }
}
