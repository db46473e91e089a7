/*
 * Accounting indicator operations: reads by id, by code or all, each taking a three-letter
 * language code, plus download upserts and deletes by code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AccountingIndicatorProcessContracts))]
    public interface IAccountingIndicatorProcess
    {
        IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode);

        IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id, string threeLetterLanguageCode);

        long AddUpdateAccountingIndicatorDownload(string download);

        /// <summary>
        /// The localization download arrives as three strings and the base download as one; deletes
        /// key on the code alone or on the code plus a language.
        /// </summary>
        long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download);

        IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode);

        void DeleteAccountingIndicator(string code);

        void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode);
    }
}
