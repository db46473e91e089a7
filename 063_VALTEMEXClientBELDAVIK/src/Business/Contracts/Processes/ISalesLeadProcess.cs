/*
 * Extends the generic CRUD and read-only managers for sales leads with filters by language, type,
 * assignment number and sync state. It also adds creation and a save that includes attachments and
 * returns a long.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesLeadProcess : ICrudEntityManager<ISalesLead>, IReadOnlyEntityManager<ISalesLead>
    {
        IEnumerable<ISalesLead> GetWithLocalization(string threeLetterLanguageCode);
        IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> type);
        IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentNumber);
        IEnumerable<ISalesLead> GetBySynchronized(bool isSynchronized);
        long SaveWithAttachments(ISalesLead lead);
        ISalesLead Initialize();
    }
}
