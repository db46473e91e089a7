/*
 * Serves state/province lookups and sync writes through IStateProvinceService, opening a session
 * before each call and closing it in finally. The read methods translate data entities to business
 * entities. For some language codes they also fill LocalizedDescription from a second
 * GetAllLocalizations call, made on the same proxy within the same session. GetAll localizes for
 * any non-null language code and falls back to the base Description. The by-code and by-country
 * reads localize only for the literal "CHS" and leave the value null when nothing matches. The
 * write methods pass their arguments straight to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DataStateProvince = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStateProvince;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class StateProvinceProcess : IStateProvinceProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public StateProvinceProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IStateProvince GetById(Identifier<IStateProvince> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IStateProvinceService>().Call(x => x.GetById(id.ToType<DataStateProvince>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<IStateProvinceService>();
                // The language code goes to GetAll and also drives the localization lookup below.
                // The list is materialized so its items can be updated in place.
                var result = proxy.Call(x => x.GetAll(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
                
                if (threeLetterLanguageCode != null)
                {
                    // Null is passed where the single-item reads pass a state id, and the returned
                    // list is matched in memory against every state below.
                    var localizations = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, null)).ToList();
                    foreach (var state in result)
                    {
                        // Each state takes the first localization whose StateProvince.Id equals
                        // its EntityId.Id, and otherwise its own Description. For example, if the
                        // list holds one entry for id 7, state 7 gets that entry's Description and
                        // state 8 keeps its own. The list is scanned once per state.
                        state.LocalizedDescription = localizations.FirstOrDefault(x => x.StateProvince.Id == state.EntityId.Id)?.Description ?? state.Description;
                    }
                }

                return result;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IStateProvince GetByCode(string code, string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<IStateProvinceService>();
                var state = proxy.Call(x => x.GetByCode(code, threeLetterLanguageCode)).ToBusinessEntity();
                
                // Localization is applied only when a state was found and the code equals "CHS"
                // exactly, using case-sensitive string equality. Any other code returns the state
                // just as it was translated.
                if (state != null && threeLetterLanguageCode != null && threeLetterLanguageCode == "CHS")
                {
                    // The state's id is passed to narrow the localization query, and the first
                    // result's Description is used. With no result, LocalizedDescription becomes
                    // null rather than falling back to Description.
                    state.LocalizedDescription = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, state.EntityId.Id)).FirstOrDefault()?.Description;
                }

                return state;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<IStateProvinceService>();
                var result = proxy.Call(x => x.GetAllByCountry(countryCode, threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();

                // Unlike GetAll, only the literal "CHS" triggers localization here.
                if (threeLetterLanguageCode != null && threeLetterLanguageCode == "CHS")
                {
                    var localizations = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, null)).ToList();
                    foreach (var state in result)
                    {
                        // There is no fallback here: a state with no matching localization gets a
                        // null LocalizedDescription. In the example above, state 8 would end up
                        // null instead of keeping its Description.
                        state.LocalizedDescription = localizations.FirstOrDefault(x => x.StateProvince.Id == state.EntityId.Id)?.Description;
                    }
                }

                return result;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<IStateProvinceService>();
                var state = proxy.Call(x => x.GetByCodeAndCountry(code, countryCode, threeLetterLanguageCode)).ToBusinessEntity();

                // Follows the same rule as GetByCode: localization happens only for a found state
                // and the literal "CHS", and the result is null when nothing matches.
                if (state != null && threeLetterLanguageCode != null && threeLetterLanguageCode == "CHS")
                {
                    state.LocalizedDescription = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, state.EntityId.Id)).FirstOrDefault()?.Description;
                }

                return state;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateStateProvinceDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The three-string tuple is forwarded unchanged, and the long the service returns
                // is passed back to the caller.
                return _proxyFactory.CreateProxy<IStateProvinceService>().Call(x => x.AddUpdateStateProvinceDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Forwards the four sync values as given and returns the service's long result.
                return
                    _proxyFactory.CreateProxy<IStateProvinceService>()
                        .Call(
                            x => x.AddUpdateLocalizationFromSync(code, countryCode, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteFromSync(string code, string countryCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Both sync deletes identify the state by its code plus country code rather than
                // by id. The localization delete also passes the language code.
                _proxyFactory.CreateProxy<IStateProvinceService>().Call(x => x.DeleteFromSync(code, countryCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IStateProvinceService>().Call(x => x.DeleteLocalizationFromSync(code, countryCode, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
