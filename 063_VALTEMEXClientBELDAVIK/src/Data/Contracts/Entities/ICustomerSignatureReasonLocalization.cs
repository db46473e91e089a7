/*
 * Attaches ILocalization's description and language to one customer signature reason.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomerSignatureReasonLocalization : ILocalization, IEntity<ICustomerSignatureReasonLocalization>
    {
        ICustomerSignatureReason CustomerSignatureReason { get; set; }
    }
}
