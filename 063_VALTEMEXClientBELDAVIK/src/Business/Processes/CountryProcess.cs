/*
 * Gives the business layer country data by calling the remote country service through a proxy and
 * turning data-contract countries into business entities. Each method opens the extended session,
 * makes its service calls and closes the session in a finally block, so the session is closed even
 * when a call or a translation throws. The two readers can add a LocalizedDescription from a
 * second call for localizations, made on the same proxy inside the same session. The download,
 * sync and delete methods pass their arguments straight through and return the service result
 * untranslated, or nothing.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
using System.Collections.Generic;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class CountryProcess : ICountryProcess
    {
        /// <summary>
        /// Both collaborators come from the constructor and are shared by every method; each method
        /// creates a new proxy, while the session is opened and closed around its calls.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public CountryProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        /// <summary>
        /// ToType turns the business identifier into the data-contract country identifier before
        /// the call, and the reply goes through ToBusinessEntity.
        /// </summary>
        public Contracts.Entities.ICountry GetById(Identifier<Contracts.Entities.ICountry> id)
        {
            try
            {
                // OpenSession sits inside try, so the CloseSession in finally runs even if opening
                // the session throws.
                _sessionProcess.OpenSession();
                return CountryTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ICountryService>().Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ICountry>())));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <param name="threeLetterLanguageCode">Optional. Representación EN ISO 639-3 Langauge code</param>
        /// <returns>Country</returns>
        public IEnumerable<Contracts.Entities.ICountry> GetAll(string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ICountryService>();

                // ToList keeps the translated entities in one list, so the loop below changes the
                // same objects that are returned rather than those of a re-run query.
                var result = proxy.Call(x => x.GetAll(threeLetterLanguageCode)).Select(x => CountryTranslations.ToBusinessEntity(x)).ToList();

                // Localizations are fetched only when a language code is given; otherwise
                // LocalizedDescription stays as the translation left it.
                if (threeLetterLanguageCode != null)
                {
                    // Null goes where GetByCode passes a country id, and ToList runs the call once
                    // so the per-country lookups below search a list instead of calling the
                    // service again.
                    var localizations = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, null)).ToList();

                    // Matches on country id and takes the first match; for example, if a
                    // localization exists for id 5 and none for id 7, country 5 gets that
                    // description while country 7 gets its own Description.
                    foreach (var item in result)
                        item.LocalizedDescription = localizations.FirstOrDefault(x => x.Country.Id == item.EntityId.Id)?.Description ?? item.Description;
                }

                return result;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public Contracts.Entities.ICountry GetByCode(string code, string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ICountryService>();
                var country = CountryTranslations.ToBusinessEntity(proxy.Call(x => x.GetByCode(code, threeLetterLanguageCode)));

                // The localized text is fetched only when the code equals "CHS"; for any other
                // code LocalizedDescription stays as the translation left it.
                if (country != null && threeLetterLanguageCode != null && threeLetterLanguageCode == "CHS")
                    country.LocalizedDescription = proxy.Call(x => x.GetAllLocalizations(threeLetterLanguageCode, country.EntityId.Id)).FirstOrDefault()?.Description;

                return country;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateCountryDownload(Tuple<string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple goes to the service unchanged and the service's long is returned
                // unchanged.
                return _proxyFactory.CreateProxy<ICountryService>().Call(x => x.AddUpdateCountryDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICountryService>().Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICountryService>().Call(x => x.DeleteFromSync(code));

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICountryService>().Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
