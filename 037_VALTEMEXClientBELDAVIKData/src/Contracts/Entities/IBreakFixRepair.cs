/*
 * Break-fix repair lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixRepair : IEntity, IEntity<IBreakFixRepair>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
