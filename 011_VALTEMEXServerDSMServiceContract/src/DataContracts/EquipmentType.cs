/*
 * Wraps a single type name so it can be passed and nested as its own data contract.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class EquipmentType
    {
        [DataMember]
        public string EquipmentTypeName
        {
            get;
            set;
        }
    }
}
