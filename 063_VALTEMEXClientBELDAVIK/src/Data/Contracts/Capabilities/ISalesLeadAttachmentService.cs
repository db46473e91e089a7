/*
 * Declares sales lead attachment storage by combining ICrudEntityManager and
 * IReadOnlyEntityManager. It adds a lookup of attachments by owning sales lead identifier.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISalesLeadAttachmentService :
        ICrudEntityManager<ISalesLeadAttachment>, IReadOnlyEntityManager<ISalesLeadAttachment>
    {
        IEnumerable<ISalesLeadAttachment> GetBySalesLead(Identifier<ISalesLead> id);
    }
}
