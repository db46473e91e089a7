/*
 * Wraps the remote best-measurement-capability service for the business layer. Each public method
 * opens a session through the injected session process, gets a service proxy from the factory,
 * runs one service operation inside the proxy's Call, and closes the session in a finally block.
 * Read operations turn the returned data-contract entities into business entities through
 * BestMeaurementCapabilityTranslations. The add/update and delete operations pass their arguments
 * straight through. The two injected collaborators are the only state, and nothing is cached
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class BestMeasurementCapabilityProcess : IBestMeasurementCapabilityProcess
    {
        /// <summary>
        /// Source of service proxies; every method asks it for a fresh proxy instead of keeping one
        /// in a field.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared by every method; each method opens a session before its service call and closes
        /// it in finally, so no session opened here outlives the method that opened it.
        /// </summary>
        readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are stored as given; a null one only shows up when a method first
        /// dereferences it.
        /// </summary>
        public BestMeasurementCapabilityProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability> GetAllBestMeasurementCapabilitys()
        {
            try
            {
                // OpenSession sits inside the try, so CloseSession still runs even if opening the
                // session itself throws.
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        return x.GetAllBestMeasurementCapabilitys();
                    });
                // ToList forces each translation to run here, before the finally block closes the
                // session; without it, the Select would only run when the caller enumerates, after
                // CloseSession. A null list from the service makes Select throw
                // ArgumentNullException.
                return result.Select(x => BestMeaurementCapabilityTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                // Runs after success and after any exception from OpenSession, the service call or
                // translation; an exception still reaches the caller once the session is closed.
                _sessionProcess.CloseSession();
            }
        }


        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability GetBestMeasurementCapability(Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        // ToType retypes the business-side identifier to the data-contract entity
                        // type the service signature takes.
                        return x.GetBestMeasurementCapability(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IBestMeasurementCapability>());

                    });
                // A single entity is translated directly, with no list projection, while the
                // session is still open.
                return BestMeaurementCapabilityTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability> GetBestMeasurementCapabilitiesByServiceProvider(string serviceProviderNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        return x.GetBestMeasurementCapabilitiesByServiceProvider(serviceProviderNumber);
                    });
                return result.Select(x => BestMeaurementCapabilityTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(string service_provider, Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IEquipmentClass> weightclass_id)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        // Only the weight class identifier is retyped, to the data-contract
                        // IEquipmentClass; the service provider string is forwarded unchanged.
                        return x.GetBestMeasurementCapabilityByWeightClassAndServiceProvider(service_provider, weightclass_id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEquipmentClass>());

                    });
                return BestMeaurementCapabilityTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        public long AddUpdateBestMeasurementCapabilityDownload(Tuple<string, string, decimal, decimal> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple goes to the service as received, and the long it returns is handed
                // back with no translation step.
                return _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBestMeasurementCapabilityDownload(download);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteBestMeasurementCapability(string serviceprovider, string weightclass)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The lambda returns nothing, so the caller gets no result; any exception from the
                // delete propagates after CloseSession.
                _proxyFactory.CreateProxy<IBestMeasurementCapabilityService>()
                    .Call(x =>
                    {
                        x.DeleteBestMeasurementCapability(serviceprovider, weightclass);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
