/*
 * Pairs a class name with the EquipmentType it belongs to, sent as a nested object that may be
 * null.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class EquipmentClass
    {
        [DataMember]
        public string EquipmentClassName
        {
            get;
            set;
        }

        [DataMember]
        public EquipmentType EquipmentType
        {
            get;
            set;
        }
    }
}
