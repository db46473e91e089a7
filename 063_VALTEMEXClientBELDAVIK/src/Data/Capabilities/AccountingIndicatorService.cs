/*
 * Reads accounting indicators and fills each one's Description with the text that
 * Utility.GetLocalizedDescription picks from that indicator's localizations for the requested
 * three-letter language code. Downloaded codes and localization triples are written by passing
 * them as parameters to named database commands that each return a long. Deletions instead query
 * the matching entities and delete them one at a time. Every method opens and disposes its own
 * data access scope, so the injected component is the only state shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Only the injected data access component is held; all reads and writes go through a scope
    /// opened from it inside each method.
    /// </summary>
    internal class AccountingIndicatorService : IAccountingIndicatorService
    {
        private readonly IDataAccessComponent _dac;

        public AccountingIndicatorService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region IAccountingIndicatorService

        public IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Indicators are materialized first, then one further localization query runs per
                // indicator inside the same scope, so a list of 20 indicators costs 21 queries.
                var accountingIndicators = da.Query<AccountingIndicator>().ToList();

                foreach (AccountingIndicator accountingIndicator in accountingIndicators)
                {
                    //from all available localizations get best one for current language
                    var localizations = da.Query<AccountingIndicatorLocalization>().Where(x => x.AccountingIndicator.Id == accountingIndicator.Id).ToList().Cast<ILocalization>().ToList();
                    // The chosen localized text is set on the loaded entity object itself before
                    // the list is cast to the interface type and returned.
                    accountingIndicator.Description = Utility.GetLocalizedDescription(localizations, threeLetterLanguageCode);
                }

                return accountingIndicators.Cast<IAccountingIndicator>().ToList();
            }
        }

        public IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // The indicator is loaded by key, and its localizations are then filtered by that
                // same Id in a second query.
                var accountingIndicator = da.Read<AccountingIndicator>(id.Id);
                //from all available localizations get best one for current language
                var localizations = da.Query<AccountingIndicatorLocalization>().Where(x => x.AccountingIndicator.Id == accountingIndicator.Id).ToList().Cast<ILocalization>().ToList();
                accountingIndicator.Description = Utility.GetLocalizedDescription(localizations, threeLetterLanguageCode);
                return accountingIndicator;
            }
        }

        public IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Lookup is by code rather than key; if several rows shared a code, only the first
                // one returned would be used.
                var accountingIndicator = da.Query<AccountingIndicator>().FirstOrDefault(x => x.Code == code);
                // An unknown code returns null without running the localization query.
                if (accountingIndicator == null)
                {
                    return null;
                }
                //from all available localizations get best one for current language
                var localizations = da.Query<AccountingIndicatorLocalization>().Where(x => x.AccountingIndicator.Id == accountingIndicator.Id).ToList().Cast<ILocalization>().ToList();
                accountingIndicator.Description = Utility.GetLocalizedDescription(localizations, threeLetterLanguageCode);
                return accountingIndicator;
            }
        }

        public long AddUpdateAccountingIndicatorDownload(string download)
        {
            using (var da = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    da.GetParameter("Code", download)
                };

                return da.ExecuteScalar<long>("AddUpdateAccountingIndicatorDownload", parameters);
            }
        }

        /// <summary>
        /// The tuple is positional: Item1 is the language code, Item2 the description text and
        /// Item3 the code of the indicator it belongs to.
        /// </summary>
        public long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var da = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    da.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    da.GetParameter("Description", download.Item2),
                    da.GetParameter("AccountingIndicatorCode", download.Item3)
                };

                return da.ExecuteScalar<long>("AddUpdateAccountingIndicatorLocalizationDownload", parameters);
            }
        }

        public void DeleteAccountingIndicator(string code)
        {
            using (var da = _dac.Open())
            {
                // Localizations that reference the indicator by code are deleted before the
                // indicator itself, so none are left pointing at a removed row.
                foreach (var accountingIndicatorLocalization in da.Query<AccountingIndicatorLocalization>().Where(l => l.AccountingIndicator.Code == code))
                {
                    da.Delete(accountingIndicatorLocalization);
                }

                // SingleOrDefault throws if more than one indicator has this code. When none has
                // it, the loop above found nothing to delete and the method simply ends.
                AccountingIndicator accountingIndicatorToDelete = da.Query<AccountingIndicator>().Where(m => m.Code == code).SingleOrDefault();

                if (accountingIndicatorToDelete != null)
                {
                    da.Delete(accountingIndicatorToDelete);
                }
            }
        }

        public void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Matching needs both the indicator code and the language code; if no localization
                // matches, nothing is deleted.
                AccountingIndicatorLocalization accountingIndicatorLocalizationToDelete = da.Query<AccountingIndicatorLocalization>().Where(m => m.AccountingIndicator.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (accountingIndicatorLocalizationToDelete != null)
                {
                    da.Delete(accountingIndicatorLocalizationToDelete);
                }
            }
        }

        #endregion
    }
}
