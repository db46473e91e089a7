/*
 * Persisted service plan inside a contract, identified by a line item id, with a frequency, its
 * SSTs, its target dates and a link back to its contract.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class ContractServicePlan : DataEntityBase<IContractServicePlan>, IContractServicePlan
    {
        public virtual string LineItemId { get; set; }

        public virtual int Frequency { get; set; }

        public virtual IList<IContractServiceSubType> SSTs { get; set; }

        public virtual IList<IContractTargetDate> Dates { get; set; }

        /// <summary>
        /// This is the back-reference to the parent contract that owns this plan.
        /// </summary>
        public virtual IContract Contract { get; set; }
    }
}
