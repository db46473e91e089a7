/*
 * Holds one contract assignment and its service plans. ServicePlans starts empty for objects built
 * with new, but deserialization skips that initializer, so the list is null if the element is
 * absent.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Contract
    {
        [DataMember]
        public string AssignmentId { get; set; }

        [DataMember]
        public string ContractId { get; set; }

        [DataMember]
        public List<ContractServicePlan> ServicePlans { get; set; } = new List<ContractServicePlan>();
    }
}
