/*
 * Product that a sales lead can offer, identified by a code and grouped by division, with a
 * description; Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadProduct : EntityBase<ISalesLeadProduct>, ISalesLeadProduct
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Code { get; set; }
        public string Division { get; set; }
        public string Description { get; set; }
    }
}
