/*
 * Persisted target date for a contract service plan, with a link back to the plan it belongs to.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class ContractTargetDate : DataEntityBase<IContractTargetDate>, IContractTargetDate
    {
        public virtual DateTime TargetDate { get; set; }

        public virtual IContractServicePlan ServicePlan { get; set; }
    }
}
