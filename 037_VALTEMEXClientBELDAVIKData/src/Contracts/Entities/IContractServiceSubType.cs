/*
 * Service sub-type within a plan, holding an SST code, description, item category and the objects
 * it covers, with a back reference to its plan.
 */
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractServiceSubType : IEntity, IEntity<IContractServiceSubType>
    {
        string SSTCode { get; set; }
        string Description { get; set; }
        string ItemCategory { get; set; }
        IList<IContractServiceIObject> IObjects { get; set;}
        IContractServicePlan ServicePlan { get; set; }
    }
}
