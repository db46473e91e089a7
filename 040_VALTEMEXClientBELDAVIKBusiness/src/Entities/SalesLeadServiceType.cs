/*
 * Represents a sales lead service type as a code and a description. Validate reports every
 * instance as valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadServiceType : EntityBase<ISalesLeadServiceType>, ISalesLeadServiceType
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
