/*
 * Has exactly the members of TranslatableEntity. DataContractSerializer still treats it as a
 * distinct contract named after this class, so one cannot be sent where the other is expected.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class TranslationEntity
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string LocalizedEntityCode { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
