/*
 * Forwards gender lookups and sync changes to IGenderService, bracketing each call by opening and
 * closing the session held by the injected session process. Every method opens the session inside
 * a try, asks the factory for a new proxy, performs exactly one service operation through Call,
 * and closes the session in finally. An exception from the service is raised only after the
 * session is closed. Lookups convert data entities into business entities, and the sync methods
 * hand the service's result straight back.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class GenderProcess : IGenderProcess
    {
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// The same session process instance serves every method, and each call opens it and then
        /// closes it once.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public GenderProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IGender GetById(Identifier<IGender> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The identifier is retyped from the business IGender to the data IGender before
                // the call, and the reply is converted with ToBusinessEntity.
                return
                    _proxyFactory.CreateProxy<IGenderService>().Call(
                        x => x.GetById(id.ToType<DataEntities.IGender>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IGender> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The service operation is FindByLanguage even though this method is
                // GetByLanguage. ToList converts each item while the session is still open and
                // returns a list.
                return
                    _proxyFactory.CreateProxy<IGenderService>().Call(
                        x => x.FindByLanguage(threeLetterLanguageCode)).Select(
                            x => x.ToBusinessEntity()).
                        ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IGenderService>().Call(x => x.AddUpdateFromSync(code));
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
                // The code, description and language code go to the service unchanged, and its
                // long result is returned.
                return
                    _proxyFactory.CreateProxy<IGenderService>().Call(
                        x => x.AddUpdateLocalizationFromSync(
                            code,
                            description,
                            threeLetterLanguageCode));                 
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
                _proxyFactory.CreateProxy<IGenderService>().Call(x => x.DeleteFromSync(code));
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
                _proxyFactory.CreateProxy<IGenderService>().Call(
                    x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
