/*
 * A sub type within ContractServicePlan.SSTs, with a code, a description, an item category and the
 * objects listed under it.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractServiceSubType
    {
        [DataMember]
        public string SSTCode { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ItemCategory { get; set; }

        /// <summary>
        /// Empty for objects built with new, but deserialization bypasses the initializer, so the
        /// list may arrive null.
        /// </summary>
        [DataMember]
        public List<ContractServiceIObject> IObjects { get; set; } = new List<ContractServiceIObject>();
    }
}
