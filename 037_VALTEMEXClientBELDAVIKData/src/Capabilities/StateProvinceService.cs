/*
 * Looks up states and provinces and their per-language localizations, and applies downloaded sync
 * changes and deletions to them. Each public method opens its own session from the shared data
 * access component. When a method calls a helper such as GetByCodeAndCountry, the helper opens a
 * second session of its own. Sync methods find records by the pair of state code and country code,
 * while localization queries also filter on a three-letter language code.
 */
#region [ Using Directives ]

#region [ .NET Namespaces ]
using System.Collections.Generic;
using System.Linq;
#endregion

#region [ Framework ]
using VALTEMEX.Data.Core;
#endregion

#region [ Valnolin.Client.DSM.Data ]

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
#endregion
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class StateProvinceService : IStateProvinceService
    {
        private readonly IDataAccessComponent _dac;
        public StateProvinceService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IStateProvince GetById(Core.Identifier<IStateProvince> id)
        {
            using (var dal = _dac.Open())
            {
                return dal.Read<StateProvince>(id.Id);
            }
        }

        public IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null)
        {
            using (var dal = _dac.Open())
            {
                // The query is evaluated before the session is disposed.
                return (from m in dal.Query<StateProvince>()
                        select m).ToList();
            }
        }

        public IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null)
        {
            using (var dal = _dac.Open())
            {
                return (from m in dal.Query<StateProvince>()
                        where m.Country.Code == countryCode
                        select m).ToList();
            }
        }

        public IStateProvince GetByCode(string code, string threeLetterLanguageCode = null)
        {
            using (var dal = _dac.Open())
            {
                // SingleOrDefault returns null when no code matches and throws when several do,
                // for example when the same code exists in two countries. GetByCodeAndCountry
                // narrows the match by country.
                return (from m in dal.Query<StateProvince>()
                        where m.Code == code
                        select m).SingleOrDefault();
            }
        }
		
		public IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null)
        {
            using (var dal = _dac.Open())
            {
                // The code and country code together select one record. The result is null when
                // the pair is absent, and an exception is thrown when the pair is duplicated.
                return (from m in dal.Query<StateProvince>()
                        where m.Code == code && m.Country.Code == countryCode
                        select m).SingleOrDefault();
            }
        }

        public IEnumerable<IStateProvinceLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null)
        {
            using (var dal = _dac.Open())
            {
                // With an id, only the localization of that one state or province in the given
                // language is returned.
                if (id.HasValue)
                    return (from m in dal.Query<StateProvinceLocalization>()
                            where m.StateProvince.Id == id.Value && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
                            select m).ToList();
                // Without an id, every localization in that language is returned.
                return (from m in dal.Query<StateProvinceLocalization>()
                        where  m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
                        select m).ToList();
            }
        }

        /// <summary>
        /// The items map in order to Code, Description and CountryCode, and the scalar result is
        /// returned as long.
        /// </summary>
        public long AddUpdateStateProvinceDownload(System.Tuple<string, string, string> download)
        {
            using (var dal = _dac.Open())
            {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                {
                    dal.GetParameter("Code", download.Item1),
                    dal.GetParameter("Description", download.Item2),
                    dal.GetParameter("CountryCode", download.Item3)
                };

                return dal.ExecuteScalar<long>("AddUpdateStateProvinceDownload", parameters);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode)
        {
            using (var dal = _dac.Open())
            {
                // Candidates are matched by state code and country code, and the language filter
                // is applied through the FirstOrDefault predicate. When several match, the first
                // one is used.
                var loc = (from x in dal.Query<StateProvinceLocalization>()
                                  where x.StateProvince.Code == code && x.StateProvince.Country.Code == countryCode
                                  select x).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // When no localization exists, a new one is saved. Its language is looked up by
                // code and is null if that language is not stored. Its state comes from
                // GetByCodeAndCountry, which runs in its own session.
                if (loc == null)
                {
                    var lang = (from x in dal.Query<Language>()
                                   where x.ThreeLetterLanguageCode == threeLetterLanguageCode
                                   select x).FirstOrDefault();

                    return dal.Save(new StateProvinceLocalization()
                    {
                        Description = description,
                        Language = lang,
                        StateProvince = GetByCodeAndCountry(code, countryCode)
                    });
                }

                // For an existing localization, only Description is updated. The value returned by
                // Save is passed back to the caller.
                loc.Description = description;
                return dal.Save(loc);
            }
        }

        public void DeleteFromSync(string code, string countryCode)
        {
            using(var dal = _dac.Open())
            {
                // The state is found in a separate session and deleted through this one. An
                // unknown code pair does nothing.
                var state = GetByCodeAndCountry(code, countryCode);
                if (state != null)
                    dal.Delete(state);
            }
        }
        public void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode)
        {
            using (var dal = _dac.Open())
            {
                var loc = (from x in dal.Query<StateProvinceLocalization>()
                           where x.StateProvince.Code == code && x.StateProvince.Country.Code == countryCode
                           select x).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // A missing localization is skipped, so repeating the delete just finds nothing.
                if (loc != null)
                    dal.Delete(loc);
            }
        }
    }
}
