/*
 * Gives the business layer customer signature reasons by calling the remote reason service through
 * a new proxy in each method. Each method places its single service call between OpenSession and a
 * CloseSession in finally, so the session closes whether the call succeeds or throws. Readers turn
 * data-contract reasons into business entities, and list results are built with ToList before the
 * session closes. Download and delete methods pass codes, language codes and tuples through
 * unchanged, returning the service's long or nothing.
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
    /// <seealso cref="VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerSignatureReasonProcess" />
    public class CustomerSignatureReasonProcess : ICustomerSignatureReasonProcess
    {
        /// <summary>
        /// Both come from the constructor and are used by every method: the factory yields a new
        /// service proxy each time, and the session is opened and closed around the call.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public CustomerSignatureReasonProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        /// <summary>
        /// The language code is forwarded as given, and each reason in the reply goes through
        /// ToBusinessEntity.
        /// </summary>
        public IList<ICustomerSignatureReason> GetAllCustomerSignatureReasons(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList runs the translation while the session is still open; a lazy Select
                // returned from here would translate only after finally had closed the session.
                return _proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.GetAllCustomerSignatureReasons(threeLetterLanguageCode)).Select(x => CustomerSignatureReasonTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// ToType turns the business identifier into the data-contract reason identifier expected
        /// by the service, and the language code goes along unchanged.
        /// </summary>
        public ICustomerSignatureReason GetCustomerSignatureReason(Identifier<ICustomerSignatureReason> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return CustomerSignatureReasonTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.GetCustomerSignatureReason(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomerSignatureReason>(), threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Only the code is sent; the long from the service is returned as is.
        /// </summary>
        public long AddUpdateCustomerSignatureReasonDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.AddUpdateCustomerSignatureReasonDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        /// <summary>
        /// The three-string tuple is handed to the service without being read or checked here.
        /// </summary>
        public long AddUpdateCustomerSignatureReasonLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.AddUpdateCustomerSignatureReasonLocalizationDownload(download));

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks the reason up by code instead of identifier; the reply is translated the same way
        /// as in GetCustomerSignatureReason.
        /// </summary>
        public ICustomerSignatureReason GetCustomerSignatureReasonByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return CustomerSignatureReasonTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.GetCustomerSignatureReasonByCode(code, threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Takes only the code, unlike DeleteCustomerSignatureReasonLocalization, which also takes
        /// a language code.
        /// </summary>
        public void DeleteCustomerSignatureReason(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.DeleteCustomerSignatureReason(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Only the localization of the reason for the given language code is deleted; the reason
        /// and its other localizations stay.
        /// </summary>
        public void DeleteCustomerSignatureReasonLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICustomerSignatureReasonService>().Call(x => x.DeleteCustomerSignatureReasonLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
