using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for report elements that are synced to HQ.
   /// </summary>
   public interface IReportingProcess
   {
      /// <summary>
      /// Saves the report elements.
      /// </summary>
      /// <param name="reportElements">The report elements.</param>
      void SaveReportElements(IEnumerable<ReportElementContract> reportElements);

      /// <summary>
      /// Gets the changed report elements.
      /// </summary>
      IEnumerable<ReportElementContract> GetChangedReportElements();

      /// <summary>
      /// Clears the sync flags of report elements.
      /// </summary>
      void ClearSyncFlags();
   }
}
