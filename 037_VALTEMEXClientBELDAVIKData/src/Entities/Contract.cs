namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System;
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// Contract held offline for an assignment, with its service plans.
    /// </summary>
    public class Contract : DataEntityBase<IContract>, IContract
    {
        /// <summary>
        /// Gets or sets the Evnovik assignment ID <see cref="AssignmentContract.GpsAssetId"/>
        /// </summary>
        public virtual string AssignmentId { get; set; }

        /// <summary>
        /// Gets or sets the SAP contract ID <see cref="ContractContract.Sap"/>
        /// </summary>
        public virtual string SAPContractId { get; set; }

        /// <summary>
        /// Gets or sets the collection of <see cref="IContractServicePlan"/> for this contract.
        /// </summary>
        public virtual IList<IContractServicePlan> ServicePlans { get; set; }

        /// <summary>
        /// Gets or sets the date this contract was received by other party in EVNOVIK.
        /// </summary>
        public virtual DateTime ReceivedDate { get; set; }
    }
}
