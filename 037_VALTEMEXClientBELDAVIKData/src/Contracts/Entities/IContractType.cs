/*
 * Contract type lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractType : IEntity, IEntity<IContractType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
