/*
 * Break-fix component lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixComponent : IEntity, IEntity<IBreakFixComponent>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
