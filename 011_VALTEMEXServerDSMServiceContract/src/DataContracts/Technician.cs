/*
 * Carries one technician account over WCF: several identifiers, name and email, default service
 * provider, a password string, and boolean state flags.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class Technician
    {
        [DataMember]
        public String ActiveDirectoryId { get; set; }
        [DataMember]
        public String AdminId { get; set; }
        /// <summary>
        /// ChangeDate is a non-nullable DateTime, so an unset value travels as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime ChangeDate { get; set; }
        [DataMember]
        public String DefaultServiceProvider { get; set; }
        [DataMember]
        public bool Disabled { get; set; }
        [DataMember]
        public String EmailAddress { get; set; }
        [DataMember]
        public String FirstName { get; set; }
        [DataMember]
        public String IndirectPassword { get; set; }
        [DataMember]
        public String LastName { get; set; }
        [DataMember]
        public bool SynerexTechnician { get; set; }
        /// <summary>
        /// Pending and Rejected are separate booleans, so the type itself allows both to be true
        /// together.
        /// </summary>
        [DataMember]
        public bool Pending { get; set; }
        [DataMember]
        public bool Rejected { get; set; }
        [DataMember]
        public String TechnicianId { get; set; }
    }
}
