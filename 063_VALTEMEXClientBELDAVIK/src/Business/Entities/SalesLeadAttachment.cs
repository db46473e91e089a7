/*
 * One file attached to a sales lead, holding the raw bytes in memory together with the file name
 * and a reference back to its lead; Validate accepts anything.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SalesLeadAttachment : EntityBase<ISalesLeadAttachment>, ISalesLeadAttachment
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string FileName { get; set; }
        public byte[] FileContent { get; set; }
        public ISalesLead SalesLead { get; set; }
    }
}
