/*
 * Passes model-type instrument requests to the remote service through a new proxy in each method,
 * and turns list results into business entities. Each method has a try whose finally closes the
 * extended session, so a throwing call still leads to CloseSession.
 * GetModelTypeInstrumentsByModelName creates its proxy before opening the session, while the other
 * methods open the session first. The download method returns the service's long unchanged and the
 * delete method returns nothing.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <seealso cref="VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeInstrumentProcess" />
    internal class ModelTypeInstrumentProcess : IModelTypeInstrumentProcess
    {
        /// <summary>
        /// Both come from the constructor and are used by every method.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;
        public ModelTypeInstrumentProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        /// <summary>
        /// Each instrument entry in the reply goes through
        /// ModelTypeInstrumentTranslations.ToBusinessEntity.
        /// </summary>
        public IList<Contracts.Entities.IModelTypeInstrument> GetAllModelTypeInstruments()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList runs the translation while the session is still open, before finally
                // closes it.
                return _proxyFactory.CreateProxy<IModelTypeInstrumentService>().Call(x => x.GetAllModelTypeInstruments()).Select(x => Translations.ModelTypeInstrumentTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<Contracts.Entities.IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName)
        {
            try
            {
                // The proxy is created before OpenSession here; both steps sit inside try, so
                // CloseSession in finally runs even if either one throws.
                var proxy = _proxyFactory.CreateProxy<IModelTypeInstrumentService>();

                _sessionProcess.OpenSession();

                // The model type name goes to the service as given; each result is translated and
                // put in a list before the session closes.
                return proxy.Call(x => x.GetModelTypeInstrumentsByModelName(modelTypeName)).Select(x => Translations.ModelTypeInstrumentTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// maxRange is nullable and, with the three flags, the model type name and the instrument
        /// type code, goes to the service as given; the long reply is returned untranslated.
        /// </summary>
        public long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelTypeInstrumentService>().Call(x => x.AddUpdateModelTypeInstrumentDownload(modelTypeName, instrumentTypeCode, maxRange, allowClass, allowConfiguration, allowUnitOfMeasure));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The entry to delete is identified by the pair of model type name and instrument type
        /// code.
        /// </summary>
        public void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IModelTypeInstrumentService>().Call(x => x.DeleteModelTypeInstrument(modelTypeName, instrumentTypeCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
