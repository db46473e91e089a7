/*
 * Declares a sales lead: type, customer name and location, assignment number, a synchronized flag,
 * the lead as XML text, a creation date and attachments.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ISalesLead : IEntity, IEntity<ISalesLead>
    {
        ISalesLeadType Type { get; set; }
        string CustomerName { get; set; }
        string CustomerCity { get; set; }
        string CustomerState { get; set; }
        string CustomerPostalCode { get; set; }
        string AssignmentNumber { get; set; }
        bool IsSynchronized { get; set; }
        string SalesLeadXml { get; set; }
        DateTime CreatedDate { get; set; }
        /// <summary>
        /// Attachments point back to the lead through ISalesLeadAttachment.SalesLead.
        /// </summary>
        IList<ISalesLeadAttachment> Attachments { get; set; }
    }
}
