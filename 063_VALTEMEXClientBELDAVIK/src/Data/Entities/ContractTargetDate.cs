/*
 * Stores one target date for a contract service plan and points back to that plan.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractTargetDate : DataEntityBase<IContractTargetDate>, IContractTargetDate
    {
        #region Implementation of IContractTargetDate

        public virtual DateTime TargetDate
        {
            get;
            set;
        }

        /// <summary>
        /// Back-reference; nothing here adds this date to the plan's Dates list.
        /// </summary>
        public virtual IContractServicePlan ServicePlan
        {
            get;
            set;
        }

        #endregion
    }
}
