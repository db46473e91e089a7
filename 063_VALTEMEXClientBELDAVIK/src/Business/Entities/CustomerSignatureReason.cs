/*
 * Code and description pair for a customer signature reason, whose Validate override accepts every
 * instance without looking at either property.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class CustomerSignatureReason : EntityBase<ICustomerSignatureReason>, ICustomerSignatureReason
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }

        public string Code { get; set; }
        public string Description { get; set; }
    }
}
