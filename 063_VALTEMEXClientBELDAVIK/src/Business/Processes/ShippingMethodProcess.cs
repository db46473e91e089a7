/*
 * Exposes shipping methods from the remote IShippingMethodService to the business layer. It uses
 * the same call shape throughout: open the shared session, create a new proxy, make one call, and
 * close the session in a finally block so that it closes on both success and exception. Reads by
 * identifier or language translate data-contract results with ToBusinessEntity. The sync
 * add/update and delete methods send codes, descriptions and language codes as given.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Translations;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ShippingMethodProcess : IShippingMethodProcess
    {
        /// <summary>
        /// Creates a separate IShippingMethodService proxy in each method.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Each method opens this session before calling and closes it in finally.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ShippingMethodProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region IShippingMethodProcess Members

        /// <summary>
        /// The identifier is retyped to the data-contract IShippingMethod before the call, and the
        /// service result is mapped back to the business type.
        /// </summary>
        public IShippingMethod GetById(Identifier<IShippingMethod> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IShippingMethod>()))
                            .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// ToList materializes the translated sequence before the finally runs, so the caller never
        /// enumerates it after CloseSession.
        /// </summary>
        public IEnumerable<IShippingMethod> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.FindByLanguage(threeLetterLanguageCode))
                            .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Returns the long from the service's AddUpdateFromSync unchanged.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Passes code, description and language code in that order; swapping the two strings would
        /// store the wrong values.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Void call; nothing reports success, so only an exception signals failure.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.DeleteFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Needs both the code and the language code to choose what the service deletes.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IShippingMethodService>()
                            .Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion
    }
}
