/*
 * Records one application event for a Technician at a TimeStamp. It carries three tier strings and
 * four info strings, whose meaning is left to the sender.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class UserEvent
    {
        [DataMember]
        public string Application { get; set; }
        [DataMember]
        public string Info1 { get; set; }
        [DataMember]
        public string Info2 { get; set; }
        [DataMember]
        public string Info3 { get; set; }
        [DataMember]
        public string Info4 { get; set; }
        [DataMember]
        public string Technician { get; set; }
        [DataMember]
        public string Tier1 { get; set; }
        [DataMember]
        public string Tier2 { get; set; }
        [DataMember]
        public string Tier3 { get; set; }
        /// <summary>
        /// DataContractSerializer writes a UTC, local or unspecified DateTime differently, so the
        /// value's Kind affects how the receiver reads it.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }
    }
}
