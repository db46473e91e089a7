/*
 * Operations on BreakFix repairs. Reads by id or code return results in a requested language, and
 * sync-time calls add, update or delete repairs and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IBreakFixRepairProcess
    {
        #region BreakFixRepair...

        IList<IBreakFixRepair> GetAllBreakFixRepairs(string threeLetterLanguageCode);

        IBreakFixRepair GetBreakFixRepair(Identifier<IBreakFixRepair> id, string threeLetterLanguageCode);

        long AddUpdateBreakFixRepairDownload(string code);

        long AddUpdateBreakFixRepairLocalizationDownload(Tuple<string, string, string> download);

        IBreakFixRepair GetBreakFixRepairByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixRepair(string code);

        /// <summary>
        /// Removes one language's entry only; DeleteBreakFixRepair takes just the code.
        /// </summary>
        void DeleteBreakFixRepairLocalization(string code, string threeLetterLanguageCode);

        #endregion BreakFixRepair...
    }
}
