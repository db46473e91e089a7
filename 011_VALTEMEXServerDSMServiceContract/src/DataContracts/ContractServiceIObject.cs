/*
 * An object entry listed in ContractServiceSubType.IObjects. All four members are strings, so
 * InsuranceIndicator carries text rather than a bool.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractServiceIObject
    {
        [DataMember]
        public string IObjectId { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string InsuranceIndicator { get; set; }

        [DataMember]
        public string LineItemId { get; set; }
    }
}
