/*
 * Gives the business layer access to contract types through the remote contract-type service. Each
 * method makes one proxy call between OpenSession and a CloseSession in a finally block. Reads
 * translate data entities into business entities. The sync methods pass the code, description and
 * three-letter language code through and return the service's long result, or nothing for deletes.
 * Types are keyed by code, and their localizations by code plus language code.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ContractTypeProcess : IContractTypeProcess
    {
        public ContractTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IContractType GetById(
            Identifier<IContractType> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-entity identifier type before
                // the service call. The returned entity is translated back.
                return _proxyFactory.CreateProxy<IContractTypeService>()
                    .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IContractType>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IContractType> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Materialized with ToList so each entity is translated while the session is still
                // open.
                return _proxyFactory.CreateProxy<IContractTypeService>()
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

                // Returns the long the service gives back for the code, without any translation.
                return _proxyFactory.CreateProxy<IContractTypeService>()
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

                // Adds or updates the localized description for the code in the given language.
                return _proxyFactory.CreateProxy<IContractTypeService>()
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
                _proxyFactory.CreateProxy<IContractTypeService>()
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

                // Removes only the one language's localization identified by code and three-letter
                // language code.
                _proxyFactory.CreateProxy<IContractTypeService>()
                                                .Call(x => { x.DeleteLocalizationFromSync(code, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Both fields are assigned in the constructor and shared by every method. The service
        /// proxy itself is created anew in each method.
        /// </summary>
        private readonly IProxyFactory              _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
    }
}
