/*
 * Passes contact-function lookups and sync writes through to IContactFunctionService, wrapping
 * every call in a session that the injected session process opens and closes. Each method follows
 * one pattern: it opens the session inside a try, creates a fresh service proxy from the factory,
 * runs one service operation through Call, and closes the session in finally. The session is
 * therefore closed whether the call returns or throws. Lookups translate the returned data
 * entities into business entities, while the sync methods pass back the service's long result
 * unchanged or return nothing.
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
    internal class ContactFunctionProcess : IContactFunctionProcess
    {
        /// <summary>
        /// The factory is kept instead of a proxy, so every method creates its own proxy for its
        /// single call.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// All methods share this session process; each one opens it before its one service call
        /// and closes it afterwards.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ContactFunctionProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IContactFunction GetById(Identifier<IContactFunction> id)
        {
            try
            {
                // OpenSession sits inside the try, so CloseSession in finally runs even when
                // opening the session itself throws.
                _sessionProcess.OpenSession();
                // The business identifier is retyped to the data-side IContactFunction for the
                // service, and the returned data entity is translated back with ToBusinessEntity.
                return
                    _proxyFactory.CreateProxy<IContactFunctionService>().Call(
                        x => x.GetById(id.ToType<DataEntities.IContactFunction>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IContactFunction> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList translates every item before the finally block closes the session, so the
                // caller gets a built list rather than a lazy query over the service result.
                return
                    _proxyFactory.CreateProxy<IContactFunctionService>().Call(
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
                // The long returned by the service is handed back as is, with no translation.
                return _proxyFactory.CreateProxy<IContactFunctionService>().Call(x => x.AddUpdateFromSync(code));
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
                return
                    _proxyFactory.CreateProxy<IContactFunctionService>().Call(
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
                _proxyFactory.CreateProxy<IContactFunctionService>().Call(x => x.DeleteFromSync(code));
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
                _proxyFactory.CreateProxy<IContactFunctionService>().Call(
                    x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
