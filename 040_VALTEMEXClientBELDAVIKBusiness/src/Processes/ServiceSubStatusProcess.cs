/*
 * Reads service sub-statuses and applies downloaded sub-status and localization data through an
 * IServiceSubStatusService proxy. All methods share one pattern: open a session on the shared
 * session process, build a new proxy, make exactly one service call, and close the session in
 * finally so an exception from the call still closes it. Read methods convert data-contract
 * entities with ToBusinessEntity. The download and delete methods pass their tuples and strings
 * through and return the service's long result, or nothing, unchanged.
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
    internal class ServiceSubStatusProcess : IServiceSubStatusProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceSubStatusProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// ToList runs inside the try, so the lazy Select translates every item before the finally
        /// closes the session.
        /// </summary>
        public IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x => x.GetAllServiceSubStatuses(
                    threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The business id is retyped with ToType to the data-contract sub-status entity that the
        /// service call takes.
        /// </summary>
        public IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x => x.GetServiceSubStatus(
                    id.ToType<Data.Contracts.Entities.IServiceSubStatus>(), threeLetterLanguageCode)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The three-string tuple is forwarded as is, and the long returned by the service is
        /// passed straight back.
        /// </summary>
        public long AddUpdateServiceServiceSubStatusLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x =>
                    x.AddUpdateServiceServiceSubStatusLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteServiceSubStatusByCode(string statusCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x => x.DeleteServiceSubStatusByCode(
                    statusCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The localization is identified by a name string and a language code, while
        /// DeleteServiceSubStatusByCode takes a status code.
        /// </summary>
        public void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x =>
                    x.DeleteServiceSubStatusLocalization(name,
                        threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Unlike the localization download, this tuple holds two bools, a string, an int and a
        /// string, and it is forwarded without inspection.
        /// </summary>
        public long AddUpdateServiceServiceSubStatusDownload(
            System.Tuple<bool, bool, string, int, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubStatusService>().Call(x =>
                    x.AddUpdateServiceServiceSubStatusDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
