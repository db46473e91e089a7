/*
 * Contract for accounting indicators: listing and lookup by id or code in a three-letter language
 * code, download upserts that return a long, and deletes by code.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IAccountingIndicatorService
    {
        IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode);
        IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id , string threeLetterLanguageCode);

        long AddUpdateAccountingIndicatorDownload(string download);
        long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download);
        IAccountingIndicator GetAccountingIndicatorByCode(string code , string threeLetterLanguageCode );
        void DeleteAccountingIndicator(string code);
        /// <summary>
        /// Removes only the localization for one language, as opposed to DeleteAccountingIndicator,
        /// which takes only the code.
        /// </summary>
        void DeleteAccountingIndicatorLocalization(string code,string threeLetterLanguageCode);
    }
}
