/*
 * Wraps each call to the automatic weighing type service in its own session: every method opens
 * the extended session, creates a fresh service proxy, makes one call through it, and closes the
 * session in a finally block. Returned data entities are translated into business entities before
 * the session closes. Delete calls return nothing, and download calls return the service's long
 * unchanged. Apart from the two injected dependencies, the class keeps no state between calls.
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

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Implements business process methods for the automatic weighing type.
    /// </summary>
    internal class AutomaticWeighingTypeProcess : IAutomaticWeighingTypeProcess
    {
        #region Member Variables

        /// <summary>
        /// Used to build a new service proxy on every method call; no proxy is cached on the
        /// instance.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Opened at the start and closed at the end of each method, so a session spans exactly one
        /// service call.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion

        #region Construction

        public AutomaticWeighingTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region IAutomaticWeighingTypeProcess  Members

        /// <summary>
        /// The language code is passed through unchanged. The lazy Select is materialized by ToList
        /// inside the try block, so every translation runs while the session is still open rather
        /// than after CloseSession.
        /// </summary>
        public IList<IAutomaticWeighingType> GetAllAutomaticWeighingTypes(string threeLetterLanguageCode)
        {
            try
            {
                // OpenSession sits inside the try, so CloseSession in the finally block runs even
                // if opening the session, creating the proxy or the service call throws.
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                return automaticWeighingTypeService
                    .Call(x => x.GetAllAutomaticWeighingTypes(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IAutomaticWeighingType GetAutomaticWeighingType(Identifier<IAutomaticWeighingType> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                // The business-layer identifier is turned into a data-layer identifier with ToType
                // before it crosses to the service, and the data entity that comes back is
                // translated to the business type.
                return automaticWeighingTypeService.Call(x => x.GetAutomaticWeighingType(id.ToType<Data.Contracts.Entities.IAutomaticWeighingType>(), threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the long produced by the service as-is, with no translation.
        /// </summary>
        public long AddUpdateAutomaticWeighingTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                return automaticWeighingTypeService.Call(x => x.AddUpdateAutomaticWeighingTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The tuple of three strings is forwarded unchanged; this layer does not inspect or
        /// validate its parts.
        /// </summary>
        public long AddUpdateAutomaticWeighingTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                return automaticWeighingTypeService.Call(x => x.AddUpdateAutomaticWeighingTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks the type up by code rather than by identifier; the returned data entity is
        /// translated to the business type.
        /// </summary>
        public IAutomaticWeighingType GetAutomaticWeighingTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                return automaticWeighingTypeService.Call(x => x.GetAutomaticWeighingTypeByCode(code, threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes by code and returns nothing.
        /// </summary>
        public void DeleteAutomaticWeighingType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                automaticWeighingTypeService.Call(x => x.DeleteAutomaticWeighingType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes only the localization for the given language code.
        /// </summary>
        public void DeleteAutomaticWeighingTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var automaticWeighingTypeService = _proxyFactory.CreateProxy<IAutomaticWeighingTypeService>();
                automaticWeighingTypeService.Call(x => x.DeleteAutomaticWeighingTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion
    }
}
