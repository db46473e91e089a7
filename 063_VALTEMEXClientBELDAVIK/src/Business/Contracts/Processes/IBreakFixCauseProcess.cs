/*
 * Operations on BreakFix causes. Reads by id or code return results in a requested language, and
 * sync-time calls add, update or delete causes and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IBreakFixCauseProcess
    {
        #region BreakFixCause...

        IList<IBreakFixCause> GetAllBreakFixCauses(string threeLetterLanguageCode);

        IBreakFixCause GetBreakFixCause(Identifier<IBreakFixCause> id, string threeLetterLanguageCode);

        /// <summary>
        /// Handles the cause by code alone; per-language entries go through the tuple method below.
        /// </summary>
        long AddUpdateBreakFixCauseDownload(string code);

        long AddUpdateBreakFixCauseLocalizationDownload(Tuple<string, string,
            string> download);

        IBreakFixCause GetBreakFixCauseByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixCause(string code);

        void DeleteBreakFixCauseLocalization(string code, string threeLetterLanguageCode);

        #endregion BreakFixCause...
    }
}
