/*
 * Declares saving of report elements, retrieval of the changed ones, and clearing of sync flags,
 * all over ReportElementContract.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IReportingService
    {
        void SaveReportElements(IEnumerable<ReportElementContract> reportElements);
        IEnumerable<ReportElementContract> GetChangedReportElements();
        void ClearSyncFlags();
    }
}
