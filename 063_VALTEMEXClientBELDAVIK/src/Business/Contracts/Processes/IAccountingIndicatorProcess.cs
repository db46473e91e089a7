/*
 * Operations on accounting indicators. Reads by id or code return results in a requested language,
 * and sync-time calls add, update or delete indicators and their per-language localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;

    #endregion

    public interface IAccountingIndicatorProcess
    {
        #region AccountingIndicator...

        IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode);

        IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id, string threeLetterLanguageCode);

        /// <summary>
        /// Takes only the indicator string; localizations come separately through the tuple method
        /// below.
        /// </summary>
        long AddUpdateAccountingIndicatorDownload(string download);

        /// <summary>
        /// A tuple of three strings; the implementation fixes its field order, so build it to
        /// match.
        /// </summary>
        long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download);

        IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode);

        void DeleteAccountingIndicator(string code);

        void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode);

        #endregion AccountingIndicator...
    }
}
