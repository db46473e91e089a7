/*
 * Wraps each call to the legal verification action service in a session. Every public method opens
 * the shared session process, creates a new service proxy, makes one call and closes the session
 * in a finally block, so the session is released even when the call or the translation throws.
 * Read methods turn the returned data entities into business entities through the translation
 * classes. Add/update methods return the service's long result unchanged, and delete methods
 * return nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class LegalVerificationActionProcess : ILegalVerificationActionProcess
    {
        /// <summary>
        /// A new proxy is created for every call; no proxy is kept between methods.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// The one session object that every method opens before its service call and closes
        /// afterwards.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public LegalVerificationActionProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // Both dependencies are required, so a null argument fails here with
            // ArgumentNullException rather than at the first service call.
            _proxyFactory = proxyFactory ?? throw new ArgumentNullException(nameof(proxyFactory));
            _sessionProcess = sessionProcess ?? throw new ArgumentNullException(nameof(sessionProcess));
        }

        public IList<ILegalVerificationAction> GetAllLegalVerificationActions(string threeLetterLanguageCode)
        {
            try
            {
                // The session has to be open before the proxy call; it stays open through the
                // translation below until the finally block closes it.
                _sessionProcess.OpenSession();

                // ToList forces the Select to run inside the try, so each data entity is
                // translated while the session is still open; a lazy sequence would instead be
                // enumerated after CloseSession had run.
                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.GetAllLegalVerificationActions(threeLetterLanguageCode)).Select(x => LegalVerificationActionTranslation.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Same steps as GetAllLegalVerificationActions, but the service query is narrowed to one
        /// sales organisation code; both strings are passed through unchanged.
        /// </summary>
        public IList<ILegalVerificationAction> GetAllLegalVerificationActionsForSalesOrg(string salesOrgCode, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.GetAllLegalVerificationActionsForSalesOrg(salesOrgCode, threeLetterLanguageCode)).Select(x => LegalVerificationActionTranslation.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
        {
            try
            {
                // A null id is rejected before any service call, because ToType is called on it
                // below to re-type it as the data-entity identifier the service expects.
                if (id == null)
                    throw new ArgumentNullException(nameof(id));

                _sessionProcess.OpenSession();

                // The service returns a single data entity, which is translated directly with no
                // list conversion.
                return LegalVerificationActionTranslation.ToBusinessEntity(_proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.GetLegalVerificationAction(id.ToType<DataEntities.ILegalVerificationAction>(), threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends the name and sales organisation code to the service and returns its long result
        /// unchanged; whether this adds or updates is decided by the service, not here.
        /// </summary>
        public long AddUpdateLegalVerificationActionDownload(string name, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.AddUpdateLegalVerificationActionDownload(name, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// A localization is addressed by the parent action's name plus the sales organisation code
        /// rather than by an id; all four values are forwarded as given.
        /// </summary>
        public long AddUpdateLegalVerificationActionLocalizationDownload(string threeLetterLanguageCode, string description, string legalVerificationActionName, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.AddUpdateLegalVerificationActionLocalizationDownload(threeLetterLanguageCode, description, legalVerificationActionName, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// defaultValueParameter is nullable and is forwarded as it is, so an absent default
        /// reaches the service as null.
        /// </summary>
        public long AddUpdateLegalVerificationActionOptionDownload(string legalVerificationActionName, string name, string dataType, bool required, int? defaultValueParameter, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.AddUpdateLegalVerificationActionOptionDownload(legalVerificationActionName, name, dataType, required, defaultValueParameter, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// An option localization is addressed by option name within action name within sales
        /// organisation code, together with the language code.
        /// </summary>
        public long AddUpdateLegalVerificationActionOptionLocalizationDownload(string threeLetterLanguageCode, string description, string legalVerificationActionOptionName, string legalVerificationActionName, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.AddUpdateLegalVerificationActionOptionLocalizationDownload(threeLetterLanguageCode, description, legalVerificationActionOptionName, legalVerificationActionName, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Delete methods follow the same session pattern but return nothing; an exception from the
        /// service call still propagates after the session is closed.
        /// </summary>
        public void DeleteLegalVerificationAction(string actionName, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.DeleteLegalVerificationAction(actionName, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes only the localization for the given language of the named action in that sales
        /// organisation.
        /// </summary>
        public void DeleteLegalVerificationActionLocalization(string actionName, string threeLetterLanguageCode, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.DeleteLegalVerificationActionLocalization(actionName, threeLetterLanguageCode, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The option is identified by its own name together with its action's name and the sales
        /// organisation code.
        /// </summary>
        public void DeleteLegalVerificationActionOption(string optionName, string actionName, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.DeleteLegalVerificationActionOption(optionName, actionName, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLegalVerificationActionOptionLocalization(string optionName, string actionName, string threeLetterLanguageCode, string salesOrgCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.DeleteLegalVerificationActionOptionLocalization(optionName, actionName, threeLetterLanguageCode, salesOrgCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns options for all actions in the given language, translated with the option
        /// translation rather than the action translation.
        /// </summary>
        public IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.GetAllLegalVerificationActionOptions(threeLetterLanguageCode)).Select(x => LegalVerificationActionOptionTranslation.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
        {
            try
            {
                // A null id is rejected here, as in GetLegalVerificationAction, because the id is
                // re-typed with ToType for the service call.
                if (id == null)
                    throw new ArgumentNullException(nameof(id));

                _sessionProcess.OpenSession();

                // ToList translates every option before the finally block closes the session.
                return _proxyFactory.CreateProxy<ILegalVerificationActionService>().Call(x => x.GetLegalVerificationActionOptions(id.ToType<DataEntities.ILegalVerificationAction>(), threeLetterLanguageCode)).Select(x => LegalVerificationActionOptionTranslation.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
