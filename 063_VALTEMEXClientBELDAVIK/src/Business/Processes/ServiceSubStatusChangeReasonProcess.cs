/*
 * Looks up service sub-status change reasons and applies synchronization updates and deletions for
 * them and their localizations through IServiceSubStatusChangeReasonService. Each method opens a
 * session, makes one proxy call and closes the session in a finally block, so a throwing call
 * still closes it. Lookups translate results to business entities inside that window. The sync
 * methods pass plain strings and return either the service's long result or nothing.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using System.Collections.Generic;
using System.Linq;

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
        /// id.ToType() adapts the business identifier for the service, and the result is translated
        /// before the finally block closes the session.
        /// </summary>
        public IServiceSubStatusChangeReason GetById(Identifier<IServiceSubStatusChangeReason> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => x.GetById(id.ToType()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This calls FindByLanguage on the service. The result is copied into a list inside the
        /// try so the deferred Select runs before CloseSession, even though the declared return
        /// type is only IEnumerable.
        /// </summary>
        public IEnumerable<IServiceSubStatusChangeReason> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => x.FindByLanguage(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This sync entry point is keyed by code alone, and the long returned by the service is
        /// passed through unchanged.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Code, description and language code are sent as separate arguments, rather than packed
        /// into a tuple as the hierarchy and sub-status download methods do.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The statement-bodied lambda makes the call return nothing, and any exception from the
        /// service still reaches the caller after CloseSession runs.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => { x.DeleteFromSync(code); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Both the code and the language code are forwarded unchanged; this has the same void call
        /// shape as DeleteFromSync.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory
                    .CreateProxy<IServiceSubStatusChangeReasonService>()
                    .Call(x => { x.DeleteLocalizationFromSync(code, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
