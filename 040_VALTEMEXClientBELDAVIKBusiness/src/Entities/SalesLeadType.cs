/*
 * Represents a sales lead type as a code, a description and a Custom flag. Validation always
 * succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadType : EntityBase<ISalesLeadType>, ISalesLeadType
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool Custom { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
