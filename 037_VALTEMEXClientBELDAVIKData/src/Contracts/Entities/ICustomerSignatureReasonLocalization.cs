/*
 * Localized data for one customer signature reason, linked back to it through
 * CustomerSignatureReason.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomerSignatureReasonLocalization : ILocalization, IEntity, IEntity<ICustomerSignatureReasonLocalization>
    {
        ICustomerSignatureReason CustomerSignatureReason { get; set; }
    }
}
