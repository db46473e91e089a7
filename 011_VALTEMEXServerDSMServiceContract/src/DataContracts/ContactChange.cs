/*
 * Carries a change to one customer contact, tied to a work address, an assignment and a
 * technician. Name, phone, email and title travel as flat strings.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    [Serializable]
    public class ContactChange
    {
        [DataMember]
        public string ContactID { get; set; }

        [DataMember]
        public string WorkAddressId { get; set; }

        [DataMember]
        public string ContactFirstName { get; set; }

        [DataMember]
        public string ContactLastName { get; set; }

        [DataMember]
        public string ContactPhone { get; set; }

        [DataMember]
        public string ContactJobTitle { get; set; }

        [DataMember]
        public string ContactEmail { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string AssignmentNumber { get; set; }

        /// <summary>
        /// Each function is a full ContactFunction record with its own Deleted flag and sequence
        /// number, not just a code. The list may be null when no functions are sent.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IList<ContactFunction> Functions { get; set; }

        [DataMember]
        public string TechnicianNumber { get; set; }

        [DataMember]
        public string GenderCode { get; set; }

        [DataMember]
        public string ContactTitle { get; set; }
    }
}
