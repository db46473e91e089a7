/*
 * Contract tied to an assignment id and an SAP contract id, holding its received date and its list
 * of service plans.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContract : IEntity, IEntity<IContract>
    {
        string AssignmentId { get; set; }
        string SAPContractId { get; set; }
        DateTime ReceivedDate { get; set; }
        IList<IContractServicePlan> ServicePlans { get; set; }
    }
}
