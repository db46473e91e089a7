/*
 * Sits between a contract and its details: a line item id, an integer frequency, a list of service
 * subtypes and a list of target dates, plus a reference to the owning contract.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractServicePlan : DataEntityBase<IContractServicePlan>, IContractServicePlan
    {
        #region Implementation of IContractServicePlan

        public virtual string LineItemId
        {
            get;
            set;
        }

        public virtual int Frequency
        {
            get;
            set;
        }

        public virtual IList<IContractServiceSubType> SSTs
        {
            get;
            set;
        }

        public virtual IList<IContractTargetDate> Dates
        {
            get;
            set;
        }

        /// <summary>
        /// Back-reference to the owning contract; it is not set by this class when the plan is
        /// placed in Contract.ServicePlans.
        /// </summary>
        public virtual IContract Contract
        {
            get;
            set;
        }

        #endregion

    }
}
