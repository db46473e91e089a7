using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with SalesLead entity
    /// </summary>
    public interface ISalesLeadService : ICrudEntityManager<ISalesLead>, IReadOnlyEntityManager<ISalesLead>
    {
        /// <summary>
        /// Takes a sales lead type identifier, not a type code; use
        /// ISalesLeadTypeService.FindByCode to resolve a code first.
        /// </summary>
        IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> type);

        IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentnumber);

        /// <summary>
        /// Pass false to get the leads that have not yet been synchronized.
        /// </summary>
        IEnumerable<ISalesLead> GetBySynchronized(bool isSynchronized);

        /// <summary>
        /// Saves the sales lead with its attachments
        /// </summary>
        long SaveWithAttachments(ISalesLead lead);
    }
}
