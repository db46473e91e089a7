/*
 * Business contract for a customer signature reason, a code and description pair that also takes
 * IValidate's members.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the CustomerSignatureReason entity.
    /// </summary>
    public interface ICustomerSignatureReason : IEntity<ICustomerSignatureReason>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
