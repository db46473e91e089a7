/*
 * Gives the business layer service sub-status change reasons by forwarding lookups, sync-driven
 * add/updates and sync-driven deletes to an IServiceSubStatusChangeReasonService proxy. Each
 * method opens a session on the shared session process, creates a new proxy for one call, and
 * closes the session in finally whether the call succeeds or throws. Lookups translate
 * data-contract entities into business entities. The sync methods forward their code, description
 * and language strings and return the service's long result unchanged.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceSubStatusChangeReasonProcess : IServiceSubStatusChangeReasonProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceSubStatusChangeReasonProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// The id is retyped to the data-contract entity before the call, and the single result is
        /// translated back to a business entity.
        /// </summary>
        public IServiceSubStatusChangeReason GetById(Identifier<IServiceSubStatusChangeReason> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x => x.GetById(
                    id.ToType<Data.Contracts.Entities.IServiceSubStatusChangeReason>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Although the return type is IEnumerable, the result is materialized with ToList while
        /// the session is still open, so callers can enumerate it after CloseSession has run;
        /// returning the bare Select would defer translation until after the finally.
        /// </summary>
        public IEnumerable<IServiceSubStatusChangeReason> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x =>
                    x.FindByLanguage(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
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
                return _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x =>
                    x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends the code, description and language, unlike AddUpdateFromSync, which sends only the
        /// code; the long result is passed back untouched.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x =>
                    x.AddUpdateLocalizationFromSync(
                        code, description, threeLetterLanguageCode));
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
                _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x => x.DeleteFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Forwards both the code and the language to the service's localization delete, whereas
        /// DeleteFromSync sends only the code.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceSubStatusChangeReasonService>().Call(x =>
                    x.DeleteLocalizationFromSync(code,
                        threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
