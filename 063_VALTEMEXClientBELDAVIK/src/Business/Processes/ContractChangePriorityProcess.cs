/*
 * Gives the business layer access to contract change priorities through the remote priority
 * service. Each method makes one proxy call between OpenSession and a CloseSession in a finally
 * block. Reads translate data entities into business entities. The sync methods pass codes,
 * descriptions and three-letter language codes through unchanged and return the service's long
 * result or nothing. A priority is keyed by its code, and a localization by code plus language
 * code.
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
    internal class ContractChangePriorityProcess : IContractChangePriorityProcess
    {
        public ContractChangePriorityProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IContractChangePriority GetById(
            Identifier<IContractChangePriority> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Converts the business identifier to the data-entity identifier type for the
                // service and translates the returned entity back to a business entity.
                return _proxyFactory.CreateProxy<IContractChangePriorityService>()
                    .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IContractChangePriority>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IContractChangePriority> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Materialized with ToList so every result is translated before the finally block
                // closes the session.
                return _proxyFactory.CreateProxy<IContractChangePriorityService>()
                    .Call(x => x.FindByLanguage(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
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

                // Returns the long from the service's AddUpdateFromSync for this code unchanged.
                return _proxyFactory.CreateProxy<IContractChangePriorityService>()
                                                .Call(x => x.AddUpdateFromSync(code));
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

                // Adds or updates the description of one code in one language. The returned long
                // comes straight from the service.
                return _proxyFactory.CreateProxy<IContractChangePriorityService>()
                                                .Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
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

                // The block-bodied lambda selects the Call form for an action with no result.
                _proxyFactory.CreateProxy<IContractChangePriorityService>()
                                                .Call(x => { x.DeleteFromSync(code); });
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

                // Deletes only the localization for the given language, addressed by code and
                // three-letter language code.
                _proxyFactory.CreateProxy<IContractChangePriorityService>()
                                                .Call(x => { x.DeleteLocalizationFromSync(code, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Both fields are set once in the constructor and shared by every method. A new service
        /// proxy is still created inside each method.
        /// </summary>
        private readonly IProxyFactory              _proxyFactory;
        private readonly IExtendedSessionProcess    _sessionProcess;
    }
}
