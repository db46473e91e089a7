/*
 * Defines two serializable shapes for contact reference data: localized text for a contact
 * function, and a contact title entry. Each DataMember property is sent under its own property
 * name, so renaming one changes the wire contract.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContactFunctionLocalization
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

    [DataContract]
    public class ContactTitle
    {
        [DataMember]
        public string ContactTitleCode { get; set; }

        [DataMember]
        public string ContactTitleText { get; set; }

        /// <summary>
        /// This is a plain bool, so a payload without this element deserializes as false.
        /// </summary>
        [DataMember]
        public bool IsSuffix { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }

        [DataMember]
        public bool Deleted { get; set; }
    }
}
