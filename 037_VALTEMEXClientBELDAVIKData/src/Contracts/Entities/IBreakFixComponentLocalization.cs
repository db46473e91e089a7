/*
 * Localized data for one break-fix component, linked back to it through BreakFixComponent.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixComponentLocalization : ILocalization, IEntity, IEntity<IBreakFixComponentLocalization>
    {
        IBreakFixComponent BreakFixComponent { get; set; }
    }
}
