/*
 * Represents a sales lead product as a code, a division and a description. Validate accepts every
 * instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadProduct : EntityBase<ISalesLeadProduct>, ISalesLeadProduct
    {
        public string Code { get; set; }
        public string Division { get; set; }
        public string Description { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
