/*
 * Adds a lookup of sales lead attachments by their sales lead on top of the generic CRUD and
 * read-only entity manager contracts.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesLeadAttachmentProcess : ICrudEntityManager<ISalesLeadAttachment>, IReadOnlyEntityManager<ISalesLeadAttachment>
    {
        IEnumerable<ISalesLeadAttachment> GetBySalesLead(Identifier<ISalesLead> id);
    }
}
