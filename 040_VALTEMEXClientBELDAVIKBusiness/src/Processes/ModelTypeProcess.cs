using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelTypeProcess : IModelTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public ModelTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public IModelType InitializeModelType()
        {
            return new ModelType();
        }

        /// <summary>
        /// Gets list of all model types from a remote dsm server
        /// </summary>
        /// <param name="threeLetterLanguageCode">language code in three capital letter format (ex.: 'ENU' for English)</param>
        /// <returns>list of all model types</returns>
        public IList<IModelType> GetAllModelTypes(string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();
                //get all model types
                var modelTypes = _proxyFactory.CreateProxy<IModelTypeService>()
                    .Call(x => x.GetAllModelTypes())
                    .Select(x => ModelTypeTranslations.ToBusinessEntity(x))
                    .ToList();

                //if language code is specified, look for a localized name
                //fall back to English if a none is found
                if (!string.IsNullOrWhiteSpace(threeLetterLanguageCode))
                {
                    // The match is case sensitive through string.Equals, so the code must be given
                    // in the same case as stored, such as 'ENU'.
                    var modelTypesResult = modelTypes
                        //get model types that have the given language
                        .Where(
                            modelType =>
                                modelType.Localizations.Any(
                                    localization => localization.Language.ThreeLetterLanguageCode.Equals(threeLetterLanguageCode)))
                        .ToList();
                    //check if there are any, if none, fall back to English
                    if (!modelTypesResult.Any())
                    {
                        // If no model type has an English localization either, an empty list is
                        // returned rather than the unfiltered one.
                        modelTypesResult = modelTypes
                        //get model types that have English as language
                        .Where(
                            modelType =>
                                modelType.Localizations.Any(localization => localization.Language.ThreeLetterLanguageCode.Equals("ENU")))
                        .ToList();
                    }
                    //replace the result
                    modelTypes = modelTypesResult;
                }

                return modelTypes;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Finds model type by model type name
        /// </summary>
        /// <param name="modelTypeName">name of the model type that needs to be found</param>
        /// <returns>model type instance if found, null if not.</returns>
        public IModelType GetModelTypeByName(string modelTypeName)
        {
            // The proxy is created before the cache check, so it is created even on a cache hit,
            // but is only used on a miss.
            var proxy = _proxyFactory.CreateProxy<IModelTypeService>();
            //check first if this model type exists in the memory cache
            IModelType modelType = _cache.GetCachedItem<IModelType>(modelTypeName);
            // On a miss, including a null or unknown name, the server is asked again; a null
            // result is also passed to AddItemToCache.
            if (modelType == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    modelType = ModelTypeTranslations.ToBusinessEntity(proxy.Call(x => x.GetModelTypeByName(modelTypeName)));
                    _cache.AddItemToCache(modelType);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }
            return modelType;
        }
    }
}
