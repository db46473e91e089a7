/*
 * Describes a sales lead: customer location fields and an assignment number, a lead type, a
 * serializable Details block, a creation date and a list of attachments. It derives from
 * DataChangedEntityBase rather than EntityBase.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class SalesLead : DataChangedEntityBase<ISalesLead>, ISalesLead
    {
        public ISalesLeadType Type { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerState { get; set; }
        public string CustomerPostalCode { get; set; }
        public string AssignmentNumber { get; set; }

        public bool IsSynchronized { get; set; }

        /// <summary>
        /// Details is the concrete data-contract class, not an interface, so its contents can be
        /// serialized as one block.
        /// </summary>
        public SalesLeadDetails Details { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Attachments is not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<ISalesLeadAttachment> Attachments { get; set; }

        /// <summary>
        /// Accepts every lead as valid, whatever its fields hold.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }

}
