/*
 * Localized description of one item category for one language, identified by both two-letter and
 * three-letter language codes.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ItemCategoryLocalization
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
        /// Names its category by string rather than by an ItemCategory object, so the link is by
        /// value only and is not checked by this type.
        /// </summary>
        [DataMember]
        public string ItemCategory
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
