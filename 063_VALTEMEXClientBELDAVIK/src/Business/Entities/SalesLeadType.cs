/*
 * Sales lead type with a code, a description and a Custom flag that defaults to false; Validate
 * always reports it as valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadType : EntityBase<ISalesLeadType>, ISalesLeadType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Code { get; set; }
        public string Description { get; set; }
        public bool Custom { get; set; }
    }
}
