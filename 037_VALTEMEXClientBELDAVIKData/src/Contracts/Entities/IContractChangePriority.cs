/*
 * Contract change priority lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractChangePriority : IEntity, IEntity<IContractChangePriority>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
