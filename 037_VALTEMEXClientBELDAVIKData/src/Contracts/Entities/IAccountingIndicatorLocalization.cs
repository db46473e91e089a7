/*
 * Localization record tying ILocalization data to one accounting indicator through its
 * AccountingIndicator reference.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAccountingIndicatorLocalization : ILocalization, IEntity, IEntity<IAccountingIndicatorLocalization>
    {
        IAccountingIndicator AccountingIndicator { get; set; }
    }
}
