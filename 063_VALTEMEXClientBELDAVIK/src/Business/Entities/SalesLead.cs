/*
 * Sales lead entity with a type, customer location, assignment number, sync flag, creation date,
 * structured details and attachments; Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class SalesLead : DataChangedEntityBase<ISalesLead>, ISalesLead
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        /// <summary>
        /// Unlike Equipment, these are auto-properties, so none of them goes through
        /// DataChangeCheck even though the class derives from DataChangedEntityBase.
        /// </summary>
        public ISalesLeadType Type { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerState { get; set; }
        public string CustomerPostalCode { get; set; }
        public string AssignmentNumber { get; set; }
        public bool IsSynchronized { get; set; }
        public SalesLeadDetails Details { get; set; }
        public System.DateTime CreatedDate { get; set; }
        /// <summary>
        /// Null until assigned; each attachment also points back through its own SalesLead
        /// property, which this class does not set.
        /// </summary>
        public System.Collections.Generic.List<ISalesLeadAttachment> Attachments { get; set; }
    }
}
