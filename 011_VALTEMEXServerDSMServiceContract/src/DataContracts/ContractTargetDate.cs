/*
 * Wraps one DateTime for ContractServicePlan.TargetDates. The value is not nullable, so absent
 * data yields DateTime.MinValue.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractTargetDate
    {
        [DataMember]
        public DateTime Date { get; set; }
    }
}
