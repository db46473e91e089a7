/*
 * Holds one specification record tied to a device by DeviceServerID, with its certificate, data,
 * source and serialization version as strings and its service providers as a list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class Specification
    {
        [DataMember]
        public String Certificate { get; set; }
        [DataMember]
        public String Data { get; set; }
        [DataMember]
        public Boolean Deleted { get; set; }
        [DataMember]
        public Int64 DeviceServerID { get; set; }
        [DataMember]
        public Int64 SequenceNumber { get; set; }
        [DataMember]
        public String SerializationVersion { get; set; }
        /// <summary>
        /// ServerID is nullable, unlike DeviceServerID, so a record can be sent without one.
        /// </summary>
        [DataMember]
        public Nullable<Int64> ServerID { get; set; }
        /// <summary>
        /// If the sender omits this member, the list stays null after deserialization, so check it
        /// before enumerating.
        /// </summary>
        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }
        [DataMember]
        public String Source { get; set; }
    }
}
