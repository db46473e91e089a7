/*
 * Declares the data contract for sales lead attachments: create, update and delete from
 * ICrudEntityManager, reads from IReadOnlyEntityManager, and one lookup by owning lead.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with SalesLeadAttachment entity
    /// </summary>
    public interface ISalesLeadAttachmentService : ICrudEntityManager<ISalesLeadAttachment>, IReadOnlyEntityManager<ISalesLeadAttachment>
    {
        /// <summary>
        /// The identifier is typed to ISalesLead, so only a lead id can be passed, and the result
        /// is a sequence of attachments.
        /// </summary>
        IEnumerable<ISalesLeadAttachment> GetBySalesLead(Identifier<ISalesLead> id);
    }
}
