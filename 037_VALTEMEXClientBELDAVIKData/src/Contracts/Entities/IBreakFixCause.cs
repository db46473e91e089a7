/*
 * Break-fix cause lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixCause : IEntity, IEntity<IBreakFixCause>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
