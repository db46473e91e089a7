/*
 * A translated gender description for one language.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class GenderLocalization
    {
        [DataMember]
        public string Code
        {
            get;
            set;
        }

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
        /// A second code string alongside Code; this contract does not say which entity it names.
        /// </summary>
        [DataMember]
        public string LocalizedEntityCode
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



        /// <summary>
        /// Only the three-letter language code is carried here, while the other localization
        /// contracts also send a two-letter code.
        /// </summary>
        [DataMember]
        public string ThreeLetterLanguageCode
        {
            get;
            set;
        }
    }
}
