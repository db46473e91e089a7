/*
 * Provides month lookups and sync-driven writes by delegating each operation to the month service
 * through a newly created proxy. Each method opens a session on the injected session process,
 * performs exactly one service call and closes the session in a finally block, so the session is
 * released on both success and exception. Reads translate data-contract months into business
 * IMonth objects; the sync methods exchange only codes, descriptions and language codes with the
 * service and return its long result or nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class MonthProcess : IMonthProcess
    {
        private readonly IProxyFactory _proxyFactory;

        private readonly IExtendedSessionProcess _sessionProcess;

        public MonthProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IMonth GetById(Identifier<IMonth> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The identifier is retyped to the data-contract month before the service lookup,
                // and the returned entity is translated back into a business month.
                return _proxyFactory.CreateProxy<IMonthService>().Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IMonth>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IMonth> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The service method used here is FindByLanguage; ToList evaluates the translation
                // before the finally block closes the session, whereas returning the lazy Select
                // would translate only when the caller enumerates, after the session is already
                // closed.
                return _proxyFactory.CreateProxy<IMonthService>()
                    .Call(x => x.FindByLanguage(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// adds a new month from sync into the database and adds a description for the invariant culture
        /// </summary>
        /// <param name="code">month code</param>
        /// <returns>returns the month id</returns>
        public long AddUpdateFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The service's returned id is passed back unchanged; nothing is translated.
                return _proxyFactory.CreateProxy<IMonthService>().Call(x => x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// adds a new localized description from sync into the database
        /// </summary>
        /// <param name="code">month code</param>
        /// <param name="description">localized description</param>
        /// <param name="threeLetterLanguageCode">culture</param>
        /// <returns>returns the month id</returns>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // All three strings go to the service in the same order they arrive, and its long
                // result is returned directly.
                return _proxyFactory.CreateProxy<IMonthService>().Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// deletes an existing month by code
        /// </summary>
        /// <param name="code">month code</param>
        public void DeleteFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IMonthService>().Call(x => x.DeleteFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// deletes an existing description for a specific month
        /// </summary>
        /// <param name="code">month code</param>
        /// <param name="threeLetterLanguageCode">culture</param>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Only the localization for the given language code is targeted; both the month
                // code and the language code are forwarded to the service.
                _proxyFactory.CreateProxy<IMonthService>().Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
