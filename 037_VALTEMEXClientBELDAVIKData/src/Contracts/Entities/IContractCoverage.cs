/*
 * Contract coverage lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractCoverage : IEntity, IEntity<IContractCoverage>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
