/*
 * Contract for a validatable sales lead: its type, customer location fields, assignment number,
 * creation date and a synchronisation flag, with a SalesLeadDetails object and a list of
 * attachments.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesLead : IEntity<ISalesLead>, IValidate
    {
        ISalesLeadType Type { get; set;}
        string CustomerName { get; set;}
        string CustomerCity { get; set;}
        string CustomerState { get; set;}
        string CustomerPostalCode { get; set;}
        string AssignmentNumber { get; set;}
        Boolean IsSynchronized { get; set; }
        /// <summary>
        /// SalesLeadDetails comes from the imported Business.Entities namespace.
        /// </summary>
        SalesLeadDetails Details { get; set; }
        DateTime CreatedDate { get; set; }
        /// <summary>
        /// Exposed as a mutable List with a setter, so callers can replace the list or change its
        /// contents.
        /// </summary>
        List<ISalesLeadAttachment> Attachments { get; set; }
    }
}
