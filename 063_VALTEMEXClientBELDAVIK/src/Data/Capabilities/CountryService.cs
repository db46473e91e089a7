/*
 * Reads countries and their per-language localizations, and applies sync changes to them. Each
 * public method opens its own IDataAccess from the shared data access component and disposes it
 * before returning. Lookups use Query or Read on the Country and CountryLocalization entities. The
 * country download goes to the database as a named command with Code and Description parameters.
 * The localization sync methods find a row by country code plus language code, then update, create
 * or delete it; the create path and DeleteFromSync reuse GetByCode for the country lookup.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class CountryService : ICountryService
    {
        /// <summary>
        /// Source of a fresh IDataAccess for every call; no connection or entity is kept between
        /// calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public CountryService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ICountry GetById(Identifier<ICountry> id)
        {
            using (IDataAccess db = _dac.Open())
            {
                return db.Read<Country>(id.Id);
            }
        }

        public IEnumerable<ICountry> GetAll(string threeLetterLanguageCode = null)
        {
            using (IDataAccess db = _dac.Open())
            {
                // ToList reads the rows while db is still open; returning the bare query would
                // enumerate it after the using block had disposed the access scope.
                return db.Query<Country>().Select(m => m).ToList();
            }
        }

        public ICountry GetByCode(string code, string threeLetterLanguageCode = null)
        {
            using (IDataAccess db = _dac.Open())
            {
                // SingleOrDefault gives null for an unknown code and throws if more than one
                // country has the same code.
                return db.Query<Country>().Where(m => m.Code == code).SingleOrDefault();
            }
        }

        public IEnumerable<ICountryLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Without id, every localization in the requested language is returned, across all
                // countries; with id, only that country's localizations in that language are
                // returned.
                if (id.HasValue)
                {
                    return db.Query<CountryLocalization>().Where(m => m.Country.Id == id.Value && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList();
                }
                else
                {
                    return db.Query<CountryLocalization>().Where(m => m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList();
                }
            }
        }

        public long AddUpdateCountryDownload(System.Tuple<string, string> download)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Item1 of the tuple is sent as Code and Item2 as Description; the returned long
                // is whatever scalar the AddUpdateCountryDownload command yields.
                List<IParameter> dbParams = new List<IParameter>
                {
                    db.GetParameter("Code", download.Item1),
                    db.GetParameter("Description", download.Item2)
                };
                return db.ExecuteScalar<long>("AddUpdateCountryDownload", dbParams, true);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Matches on country code and language code together; if several rows match,
                // FirstOrDefault takes the first and only that one is updated.
                CountryLocalization existingLocalization = db.Query<CountryLocalization>().Where(x => x.Country.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (existingLocalization == null)
                {
                    Language language = db.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                    // Country comes from GetByCode, which opens its own access scope and returns
                    // null for an unknown code.
                    CountryLocalization countryLocalization = new CountryLocalization { Description = description, Language = language, Country = GetByCode(code) };
                    return db.Save<CountryLocalization>(countryLocalization);
                }
                existingLocalization.Description = description;
                return db.Save<CountryLocalization>(existingLocalization);
            }
        }

        public void DeleteFromSync(string code)
        {
            using (IDataAccess db = _dac.Open())
            {
                // An unknown code gives null from GetByCode, so nothing is deleted and no error is
                // raised.
                ICountry country = GetByCode(code);
                if (country != null)
                {
                    db.Delete<ICountry>(country);
                }
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                CountryLocalization countryLocalization = db.Query<CountryLocalization>().Where(x => x.Country.Code == code).FirstOrDefault(x=>x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (countryLocalization != null)
                {
                    db.Delete<CountryLocalization>(countryLocalization);
                }
            }
        }
    }
}
