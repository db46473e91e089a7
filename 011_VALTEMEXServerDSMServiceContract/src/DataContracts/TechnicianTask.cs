/*
 * Reports one technician task: its Name and Type as strings, a byte payload, a result text, an
 * error flag and its server id.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class TechnicianTask
    {
        /// <summary>
        /// CompletedOn is nullable, so a record can be sent with no completion time.
        /// </summary>
        [DataMember]
        public DateTime? CompletedOn { get; set; }
        [DataMember]
        public byte[] Data { get; set; }
        [DataMember]
        public bool ErrorOccurred { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Result { get; set; }
        [DataMember]
        public long ServerId { get; set; }
        [DataMember]
        public string Type { get; set; }
    }
}
