/*
 * Gives a spare part's description in one language, naming the part by a string and carrying both
 * two- and three-letter language codes.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class SparePartLocalization
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string SparePart { get; set; }

        [DataMember]
        public virtual string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }

    }
}
