/*
 * Gives the business layer access to service subtypes kept behind a remote service. Each public
 * method opens a session on the shared session process, creates a fresh IServiceSubTypeService
 * proxy and forwards its arguments in a single call. It then closes the session in a finally
 * block, so the session is released even when the call or the translation throws. Read results are
 * mapped from data-contract entities to business entities with ToBusinessEntity before they are
 * returned. The add/update and delete calls pass their arguments through unchanged.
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
    internal class ServiceSubTypeProcess : IServiceSubTypeProcess
    {
        /// <summary>
        /// Builds a new service proxy on every method call; no proxy is kept between calls.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared session: every method pairs OpenSession with CloseSession, so no method returns
        /// or throws with the session still open.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceSubTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region IServiceSubTypeProcess Members

        /// <summary>
        /// Fetches every subtype for a three-letter language code. ToList runs the lazy Select
        /// inside the try, so each item is translated before CloseSession runs.
        /// </summary>
        public IList<IServiceSubType> GetAllServiceSubTypes(string threeLetterLanguageCode)
        {
            try
            {
                // OpenSession is inside the try, so the finally still calls CloseSession if
                // opening itself fails.
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubTypeService>()
                               .Call(x => x.GetAllServiceSubTypes(threeLetterLanguageCode))
                               .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Retypes the business identifier to the data-contract identifier the service takes, then
        /// maps the single result back to a business entity.
        /// </summary>
        public IServiceSubType GetServiceSubType(Identifier<IServiceSubType> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubTypeService>()
                               .Call(x => x.GetServiceSubType(id.ToType<Data.Contracts.Entities.IServiceSubType>(), threeLetterLanguageCode)).
                               ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }


        }

        /// <summary>
        /// Forwards the five-item tuple unchanged and returns the long the service reports; nothing
        /// here reads or checks the tuple's values.
        /// </summary>
        public long AddUpdateServiceSubTypeDownload(System.Tuple<string, bool, int, bool, bool> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubTypeService>().Call(x => x.AddUpdateServiceSubTypeDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        /// <summary>
        /// Same pattern as the download above, but with a three-string tuple that is passed through
        /// as is.
        /// </summary>
        public long AddUpdateServiceSubTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubTypeService>().Call(x => x.AddUpdateServiceSubTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        /// <summary>
        /// Looks up one subtype by code in the given language, so unlike GetServiceSubType it needs
        /// no identifier conversion.
        /// </summary>
        public IServiceSubType GetServiceSubTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceSubTypeService>()
                               .Call(x => x.GetServiceSubTypeByCode(code, threeLetterLanguageCode)).
                               ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }


        }

        /// <summary>
        /// Returns nothing, so a failure shows only as an exception from the proxy call, and the
        /// finally still closes the session.
        /// </summary>
        public void DeleteServiceSubType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceSubTypeService>()
                               .Call(x => x.DeleteServiceSubType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes by code together with a language code, through a separate service call from
        /// DeleteServiceSubType.
        /// </summary>
        public void DeleteServiceSubTypeLocalization(string code, string threeLetterLanguageCode)
        {

            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceSubTypeService>()
                               .Call(x => x.DeleteServiceSubTypeLocalization(code, threeLetterLanguageCode));

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion
    }
}
