/*
 * Declares sales lead storage combining ICrudEntityManager and IReadOnlyEntityManager, with
 * filters by type, assignment number and sync state.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISalesLeadService : ICrudEntityManager<ISalesLead>, IReadOnlyEntityManager<ISalesLead>
    {
        IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> type);

        IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentnumber);

        IEnumerable<ISalesLead> GetBySynchronized(bool isSynchronized);

        /// <summary>
        /// Saves a lead together with its attachments in one call and returns a long.
        /// </summary>
        long SaveWithAttachments(ISalesLead lead);
    }
}
