/*
 * Localized data for one break-fix repair, linked back to it through BreakFixRepair.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBreakFixRepairLocalization : ILocalization, IEntity, IEntity<IBreakFixRepairLocalization>
    {
        IBreakFixRepair BreakFixRepair { get; set; }
    }
}
