/*
 * Supplies model types to the business layer by calling remote model type services through proxies
 * created on each method call. The remote reads are wrapped in an extended session that is opened
 * first and closed in a finally block, so it is closed even when a call throws. Listing all model
 * types can overlay localized names from a second service when a language code is given. Lookup by
 * name checks a shared cache first and only opens a session and calls the service on a miss.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using IModelType = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelType;
using VALTEMEX.Client.BELDAVIK.Business.Translations;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Represents a Model Type process.
    /// </summary>
    internal class ModelTypeProcess : IModelTypeProcess
    {
        #region Constructors ----------------------------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelTypeProcess"/> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        /// <param name="cache">The cache.</param>
        public ModelTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache )
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        #endregion

        #region IModelTypeProcess members ---------------------------------------------------------------------------
        /// <summary>
        /// Initializes a model type.
        /// </summary>
        /// <returns></returns>
        public IModelType InitializeModelType()
        {
            return new Entities.ModelType();
        }

        /// <summary>
        /// Gets all model types.
        /// </summary>
        public IList<Business.Contracts.Entities.IModelType> GetAllModelTypes(string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();;

                var proxy = _proxyFactory.CreateProxy<IModelTypeService>();
                // Created up front, but only called when a language code is given.
                var localProxy = _proxyFactory.CreateProxy<IModelTypeLocalizationService>();

                var modelTypes =
                    proxy.Call(x => x.GetAllModelTypes())
                        .Select(x => x.ToBusinessEntity()).ToList();

                // A null code skips the localization call entirely and leaves LocalizedName
                // untouched.
                if (threeLetterLanguageCode != null)
                {
                    var translations =
                        localProxy.Call(x => x.GetAllByThreeLetterLanguageCode(threeLetterLanguageCode)).ToList();

                    foreach (var modelType in modelTypes)
                    {
                        // Matches a translation on ModelTypeId against the entity id, and the
                        // first match wins. For example, a type with id 5 and no translation row
                        // for 5, or one whose Translation is null, falls back to its Name.
                        modelType.LocalizedName = translations.FirstOrDefault(x => x.ModelTypeId == modelType.EntityId.Id)?.Translation ?? modelType.Name;
                    }
                }

                return modelTypes;
            }
            finally
            {
                // Runs on success and on exception, so each OpenSession above is paired with a
                // close.
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a model type by name, if is present in the memory cache it is fetched directly, else it is fetched from the database
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        public IModelType GetModelTypeByName(string modelTypeName)
        {
            // The proxy is created before the cache check, so it is created on cache hits as well.
            var pro = _proxyFactory.CreateProxy<IModelTypeService>();
            // The cache is keyed by the model type name; a hit returns at once without opening a
            // session.
            var model = _cache.GetCachedItem<IModelType>(modelTypeName);

            if (model == null)
            {
                try
                {
                    _sessionProcess.OpenSession();;

                    model = pro.Call(x => x.GetModelTypeByName(modelTypeName)).ToBusinessEntity();
                    // Stores the fetched entity in the shared cache so later lookups can avoid the
                    // remote call.
                    _cache.AddItemToCache(model);

                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }
            return model;
        }
        #endregion

        #region Fields ----------------------------------------------------------------------------------------------

        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        #endregion
    }
}
