/*
 * Declares the internal data-layer contract for accounting indicators. Lookups by identifier, code
 * or as a full list take a three-letter language code, and download members add, update and delete
 * the base record and its localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IAccountingIndicatorService
    {
        IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode);

        IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base download is one string, while the localization download is a three-string
        /// tuple; both return a long.
        /// </summary>
        long AddUpdateAccountingIndicatorDownload(string download);

        long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download);

        IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode);

        void DeleteAccountingIndicator(string code);

        void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode);
    }
}
