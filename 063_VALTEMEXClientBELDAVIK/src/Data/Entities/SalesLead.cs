/*
 * Records a sales lead: its type, the customer's name and location, an assignment number kept as a
 * plain string, an XML payload, a creation date and attached files. CreatedDate is non-nullable,
 * so it reads DateTime.MinValue if never set.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;
using System.Data.Common;
using System;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLead : DataEntityBase<ISalesLead>, ISalesLead
    {
        public virtual ISalesLeadType Type { get; set; }
        public virtual string CustomerName { get; set; }
        public virtual string CustomerCity { get; set; }
        public virtual string CustomerState { get; set; }
        public virtual string CustomerPostalCode { get; set; }
        public virtual string AssignmentNumber { get; set; }
        public virtual bool IsSynchronized { get; set; }
        public virtual string SalesLeadXml { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        /// <summary>
        /// Attachments has no initializer and is null until a list is assigned. Each attachment
        /// also refers back through its SalesLead property.
        /// </summary>
        public virtual IList<ISalesLeadAttachment> Attachments { get; set; }
    }

}
