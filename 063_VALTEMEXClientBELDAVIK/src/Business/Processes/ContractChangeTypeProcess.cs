/*
 * Gives the business layer access to contract change types through the remote contract-change-type
 * service. Each method opens a session, makes one proxy call and closes the session in a finally
 * block, so a failing call still closes it. Lookups by identifier or by language return translated
 * business entities. The sync methods add, update or delete a type by its code, or one of its
 * localizations by code and three-letter language code.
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
    internal class ContractChangeTypeProcess : IContractChangeTypeProcess
    {
        public ContractChangeTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IContractChangeType GetById(
            Identifier<IContractChangeType> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The identifier is retyped to the data-entity form for the service, and the
                // result is translated back to the business contract.
                return _proxyFactory.CreateProxy<IContractChangeTypeService>()
                    .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IContractChangeType>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IContractChangeType> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList makes the translation happen inside the session. A lazy sequence would
                // otherwise be enumerated after CloseSession had run.
                return _proxyFactory.CreateProxy<IContractChangeTypeService>()
                    .Call(x => x.FindByLanguage(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateFromSync(
            string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The long result is passed back exactly as the service returns it.
                return _proxyFactory.CreateProxy<IContractChangeTypeService>()
                                                .Call(x => x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLocalizationFromSync(
            string code,
            string description,
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Adds or updates the description of the code for the given language and returns
                // the service's long result.
                return _proxyFactory.CreateProxy<IContractChangeTypeService>()
                                                .Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteFromSync(
            string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The lambda has a block body, so Call runs it as an action and returns nothing.
                _proxyFactory.CreateProxy<IContractChangeTypeService>()
                                                .Call(x => { x.DeleteFromSync(code); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLocalizationFromSync(
            string code,
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Removes the localization for one language only, leaving the type for that code
                // in place.
                _proxyFactory.CreateProxy<IContractChangeTypeService>()
                                                .Call(x => { x.DeleteLocalizationFromSync(code, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Set once in the constructor, these are the only state the methods share.
        /// </summary>
        private readonly IProxyFactory              _proxyFactory;
        private readonly IExtendedSessionProcess  _sessionProcess;
    }
}
