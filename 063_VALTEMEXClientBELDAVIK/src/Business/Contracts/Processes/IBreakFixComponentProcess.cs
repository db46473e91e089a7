/*
 * Operations on BreakFix components. Reads by id or code return results in a requested language,
 * and sync-time calls add, update or delete components and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IBreakFixComponentProcess
    {
        #region BreakFixComponent...

        IList<IBreakFixComponent> GetAllBreakFixComponents(string threeLetterLanguageCode);

        IBreakFixComponent GetBreakFixComponent(Identifier<IBreakFixComponent> id,
                                                string threeLetterLanguageCode);

        long AddUpdateBreakFixComponentDownload(string code);

        /// <summary>
        /// A tuple of three strings; the implementation fixes their order, so match it when
        /// building the tuple.
        /// </summary>
        long AddUpdateBreakFixComponentLocalizationDownload(Tuple<string, string,
            string> download);

        IBreakFixComponent GetBreakFixComponentByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixComponent(string code);

        /// <summary>
        /// Removes one language's entry only; DeleteBreakFixComponent takes just the code.
        /// </summary>
        void DeleteBreakFixComponentLocalization(string code, string threeLetterLanguageCode);

        #endregion BreakFixComponent...
    }
}
