/*
 * Stores one file attached to a sales lead, with its raw bytes in FileContent and a reference back
 * to the owning lead. Validation always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadAttachment : EntityBase<ISalesLeadAttachment>, ISalesLeadAttachment
    {
        public string FileName { get; set; }
        public byte[] FileContent { get; set; }
        public ISalesLead SalesLead { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
