/*
 * Forwards model type localization queries, a download upsert and deletes to the localization
 * service, wrapping each in the same open-session, call-proxy, close-session sequence. The finally
 * block pairs every OpenSession with a CloseSession whether or not the proxy call succeeds.
 * Results come back in two shapes: the id and full-list lookups translate data entities into
 * business entities, while the two language-code lookups return the service's
 * ModelTypeLocalizationContract list directly.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelTypeLocalizationProcess : IModelTypeLocalizationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ModelTypeLocalizationProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IModelTypeLocalization> GetAllModelTypeLocalizations()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Materialising with ToList keeps the per-item translation inside the open
                // session; a bare Select would defer it until after CloseSession has run.
                return _proxyFactory.CreateProxy<IModelTypeLocalizationService>().Call(x => x.GetAllModelTypeLocalizations()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Converts the identifier to the data-contract entity type before the call, then
                // translates the single result into a business entity.
                return _proxyFactory.CreateProxy<IModelTypeLocalizationService>().Call(x => x.GetModelTypeLocalization(id.ToType<Data.Contracts.Entities.IModelTypeLocalization>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        
        public long AddUpdateModelTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Returns the service's long result unchanged; the tuple of three strings is
                // forwarded as is.
                return _proxyFactory.CreateProxy<IModelTypeLocalizationService>().Call(x => x.AddUpdateModelTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        
        public void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The entry to delete is identified by both the name and the three-letter language
                // code, which are passed to the service together.
                _proxyFactory.CreateProxy<IModelTypeLocalizationService>().Call(x => x.DeleteModelTypeLocalization(name, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Unlike the id and full-list lookups, the returned contract list is handed to the
                // caller without conversion to business entities, so callers receive the service's
                // own contract type.
                return _proxyFactory.CreateProxy<IModelTypeLocalizationService>().Call(x => x.GetAllByThreeLetterLanguageCode(threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Get all localizations for model types
        /// </summary>
        /// <param name="twoLetterLanguageCode">The description language</param>
        /// <returns><see cref="List{ModelTypeLocalizationContract}"/> list of model type localizations</returns>
        public List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Same shape as the three-letter variant: the contract list from the service is
                // returned untouched.
                return _proxyFactory.CreateProxy<IModelTypeLocalizationService>()
                    .Call(x => x.GetAllByTwoLetterLanguageCode(twoLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
