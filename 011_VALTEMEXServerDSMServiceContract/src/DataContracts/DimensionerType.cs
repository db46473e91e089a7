/*
 * A lookup entry with a type string, an int order number and a deletion flag; it is marked
 * DataContract but not Serializable.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class DimensionerType
    {
        [DataMember]
        public bool Deleted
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
        public string Type
        {
            get;
            set;
        }
    }
}
