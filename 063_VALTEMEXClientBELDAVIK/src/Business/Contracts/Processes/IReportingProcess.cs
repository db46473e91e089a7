using VALTEMEX.Client.BELDAVIK.Contracts;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Report elements that are synchronized with the server.
    /// </summary>
    public interface IReportingProcess
    {
        /// <summary>
        /// Saves report elements with dirty logic 
        /// only checking for actually relevant properties
        /// </summary>
        void SaveReportElements(IEnumerable<ReportElementContract> reportElements);

        IEnumerable<ReportElementContract> GetChangedReportElements();

        /// <summary>
        /// Clears the sync flags that mark elements as changed.
        /// </summary>
        void ClearSyncFlags();
    }
}
