/*
 * Holds a contract as two string identifiers, a received date and a list of service plans; the
 * class has no logic and only stores what callers assign.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Contract : DataEntityBase<IContract>, IContract
    {
        #region Implementation of IContract

        public virtual string AssignmentId
        {
            get;
            set;
        }

        public virtual string SAPContractId
        {
            get;
            set;
        }

        /// <summary>
        /// Each plan also points back through ContractServicePlan.Contract, and this class does not
        /// set that link itself.
        /// </summary>
        public virtual IList<IContractServicePlan> ServicePlans
        {
            get;
            set;
        }

        public virtual DateTime ReceivedDate
        {
            get;
            set;
        }

        #endregion

    }
}
