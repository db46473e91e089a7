/*
 * Contract change type lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractChangeType : IEntity, IEntity<IContractChangeType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
