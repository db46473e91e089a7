/*
 * A plan line within Contract.ServicePlans, holding its frequency, its target dates and its sub
 * types.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractServicePlan
    {
        [DataMember]
        public string LineItemId { get; set; }

        [DataMember]
        public int Frequency { get; set; }

        /// <summary>
        /// Both list initializers run only for objects built with new. DataContractSerializer skips
        /// them, so an absent element leaves the list null.
        /// </summary>
        [DataMember]
        public List<ContractTargetDate> TargetDates { get; set; } = new List<ContractTargetDate>();

        [DataMember]
        public List<ContractServiceSubType> SSTs { get; set; } = new List<ContractServiceSubType>();
    }
}
