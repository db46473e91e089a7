/*
 * Declares a code-and-description pair entity for customer signature reasons.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomerSignatureReason : IEntity<ICustomerSignatureReason>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
