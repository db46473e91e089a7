/*
 * Localized data for one break-fix cause, linked back to it through BreakFixCause.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixCauseLocalization : ILocalization, IEntity, IEntity<IBreakFixCauseLocalization>
    {
        IBreakFixCause BreakFixCause { get; set; }
    }
}
