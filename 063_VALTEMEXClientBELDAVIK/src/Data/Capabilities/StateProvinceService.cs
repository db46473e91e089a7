/*
 * Looks up state and province rows and their per-language localizations, and applies sync updates
 * and deletions to both, with each call opening and disposing its own data access session. Rows
 * can be looked up by id, by code, or by code within a country code. The sync methods reuse the
 * country-scoped lookup to find the parent row. Downloaded states are written through a named
 * command. Localizations are created or updated through Save and keyed by state code, country code
 * and three-letter language code.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <seealso cref="VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IStateProvinceService" />
    internal class StateProvinceService : IStateProvinceService
    {
        #region Private Members
        /// <summary>
        /// Every method opens a fresh session from this component and disposes it before returning,
        /// so nothing is cached between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        #endregion
        #region Constructor

        public StateProvinceService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        #region Interface Methods
        
        /// <summary>
        /// Gets the state province with the specified ID.
        /// </summary>
        /// <param name="id">The state province id.</param>
        /// <returns></returns>
        public IStateProvince GetById(Identifier<IStateProvince> id)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Read<StateProvince>(id.Id);
            }
        }

        /// <summary>
        /// Gets all the state provinces.
        /// </summary>
        /// <param name="threeLetterLanguageCode">3-letter language code.</param>
        /// <returns></returns>
        public IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null)
        {
            using (var dataAccess = _dac.Open())
            {
                // The language code is ignored.
                return dataAccess.Query<StateProvince>().Select(m => m).ToList();
            }
        }

        /// <summary>
        /// Gets all state provinces for a specified country.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="threeLetterLanguageCode">The language id.</param>
        /// <returns></returns>
        public IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null)
        {
            // The filter goes through the Country navigation and compares its Code exactly. A
            // country code with no rows gives an empty list rather than null.
            using (var dataAccess = _dac.Open())
            {
                // The language code is ignored.
                return dataAccess.Query<StateProvince>().Where(m => m.Country.Code == countryCode).ToList();
            }
        }

        /// <summary>
        /// Gets a specific state province.
        /// </summary>
        /// <param name="code">The state province code.</param>
        /// <param name="threeLetterLanguageCode">The language id.</param>
        /// <returns></returns>
        public IStateProvince GetByCode(string code, string threeLetterLanguageCode = null)
        {
            using (var dataAccess = _dac.Open())
            {
                // SingleOrDefault returns null when no row has the code and throws
                // InvalidOperationException when several do, for example when the same code is
                // stored under two countries. GetByCodeAndCountry narrows the match by country.
                return dataAccess.Query<StateProvince>().Where(m => m.Code == code).SingleOrDefault();
            }
        }

        /// <summary>
        /// Gets a specific state province.
        /// </summary>
        /// <param name="code">The state province code.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="threeLetterLanguageCode">The language id.</param>
        /// <returns></returns>
        public IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null)
        {
            using (var dataAccess = _dac.Open())
            {
                // Both codes are matched exactly with no case folding. The result is null when the
                // pair is absent, and the call throws if the pair occurs more than once.
                return dataAccess.Query<StateProvince>().Where(m => m.Code == code && m.Country.Code == countryCode).SingleOrDefault();
            }
        }

        /// <summary>
        /// Gets all localizations for a state province or provinces.
        /// </summary>
        /// <param name="threeLetterLanguageCode">3-letter language code.</param>
        /// <param name="id">The state province id.</param>
        /// <returns></returns>
        public IEnumerable<IStateProvinceLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null)
        {
            // With a null id this returns the localizations of every state province in the given
            // language; with an id, only that state's localization in that language.
            using (var dataAccess = _dac.Open())
            {
                // The query is materialized before its connection is disposed.
                if (id != null)
                    return dataAccess.Query<StateProvinceLocalization>().Where(m => m.StateProvince.Id == id.Value && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList();
                else
                    return dataAccess.Query<StateProvinceLocalization>().Where(m => m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList();
            }
        }

        /// <summary>
        /// The tuple items are Code, Description and CountryCode in that order, and the command's
        /// scalar result becomes the long return value.
        /// </summary>
        public long AddUpdateStateProvinceDownload(System.Tuple<string, string, string> download)
        {
            using (var dataAccess = _dac.Open())
            {
                List<VALTEMEX.Data.Core.Interfaces.IParameter> parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>()
                {
                    dataAccess.GetParameter("Code", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("CountryCode", download.Item3),
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateStateProvinceDownload", parameters, true);
            }
        }

        /// <summary>
        /// Upserts one localization. A row matches only when state code, country code and language
        /// code all agree, and on an existing row Description is the only field changed.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                StateProvinceLocalization dbLocalization = dataAccess.Query<StateProvinceLocalization>().Where(x => x.StateProvince.Code == code && x.StateProvince.Country.Code == countryCode).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (dbLocalization == null)
                {
                    // Either this lookup or the next can return null for an unknown code. The new
                    // row is then built with that reference left null.
                    Language dbLanguage = dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                    // GetByCodeAndCountry opens its own session and throws if more than one state
                    // matches. The cast needs the concrete StateProvince type it returns.
                    StateProvince dbSp = (StateProvince)this.GetByCodeAndCountry(code, countryCode);

                    StateProvinceLocalization newLocalization = new StateProvinceLocalization()
                    {
                        Description = description,
                        Language = dbLanguage,
                        StateProvince = dbSp
                    };

                    // Save's result is returned directly as the method's long result.
                    return dataAccess.Save(newLocalization);
                }
                else
                {
                    dbLocalization.Description = description;
                    // The existing row keeps its language and state links, and only its
                    // description is overwritten before saving.
                    return dataAccess.Save(dbLocalization);
                }
            }
        }

        /// <summary>
        /// Nothing is deleted when no state province matches the code and country. The lookup runs
        /// in a separate session before the delete runs on this one.
        /// </summary>
        public void DeleteFromSync(string code, string countryCode)
        {
            using (var dataAccess = _dac.Open())
            {
                IStateProvince dbSp = this.GetByCodeAndCountry(code, countryCode);
                if (dbSp != null)
                {
                    dataAccess.Delete(dbSp);
                }
            }
        }

        /// <summary>
        /// Removes only the localization for the given language, and the state's other languages
        /// stay.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                StateProvinceLocalization dbLocalization = dataAccess.Query<StateProvinceLocalization>().Where(x => x.StateProvince.Code == code && x.StateProvince.Country.Code == countryCode).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (dbLocalization != null)
                {
                    dataAccess.Delete(dbLocalization);
                }
            }
        }
        #endregion
    }
}
