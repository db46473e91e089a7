/*
 * Holds an attachment's file name and its full content as bytes, together with the sales lead it
 * belongs to. The file's data is therefore stored on the entity itself.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadAttachment : DataEntityBase<ISalesLeadAttachment>, ISalesLeadAttachment
    {
        public virtual string FileName { get; set; }
        public virtual byte[] FileContent { get; set; }
        public virtual ISalesLead SalesLead { get; set; }
    }

}
