/*
 * One target date of a service plan, linked back to the plan through ServicePlan.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractTargetDate : IEntity, IEntity<IContractTargetDate>
    {
        DateTime TargetDate { get; set; }
        IContractServicePlan ServicePlan { get; set; }
    }
}
