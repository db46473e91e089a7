/*
 * Reads service sub-statuses by language and forwards downloaded sub-status data and deletions to
 * IServiceSubStatusService. Each method wraps a single proxy call in OpenSession and a
 * finally-block CloseSession, so the session is released both on success and on exceptions. Read
 * results are translated to business entities before the session closes. Download tuples and
 * delete keys are sent as given, and the add-update methods return the service's long untouched.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceSubStatusProcess : IServiceSubStatusProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public ServiceSubStatusProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        public IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList keeps the deferred translation inside the open session, and the language
                // code is forwarded as given.
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => x.GetAllServiceSubStatuses(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // This takes both an identifier and a language code. id.ToType() adapts the
                // identifier, and the single result is translated before the finally block runs.
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => x.GetServiceSubStatus(id.ToType(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The three-string tuple is forwarded without translation, and the service interprets its
        /// elements.
        /// </summary>
        public long AddUpdateServiceServiceSubStatusLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => x.AddUpdateServiceServiceSubStatusLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes by status code string rather than by Identifier, and the statement lambda makes
        /// the call return nothing.
        /// </summary>
        public void DeleteServiceSubStatusByCode(string statusCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => { x.DeleteServiceSubStatusByCode(statusCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This is keyed by name and language code, and both are passed to the service unchanged.
        /// </summary>
        public void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => { x.DeleteServiceSubStatusLocalization(name, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This tuple mixes two bools, a string, an int and a string, unlike the all-string
        /// localization tuple. It is sent as one object, and the service's long result is returned
        /// unchanged.
        /// </summary>
        public long AddUpdateServiceServiceSubStatusDownload(Tuple<bool, bool, string, int, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceSubStatusService>()
                    .Call(x => x.AddUpdateServiceServiceSubStatusDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
