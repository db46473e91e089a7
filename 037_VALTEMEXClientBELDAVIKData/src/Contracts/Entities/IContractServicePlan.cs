/*
 * Service plan line of a contract, with a line item id and an int frequency. It owns its service
 * sub-types and target dates, and each of those points back to the plan.
 */
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractServicePlan : IEntity, IEntity<IContractServicePlan>
    {
        string LineItemId { get; set; }
        int Frequency { get; set; }
        IContract Contract { get; set; }
        IList<IContractServiceSubType> SSTs { get;set;}
        IList<IContractTargetDate> Dates { get; set; }
    }
}
