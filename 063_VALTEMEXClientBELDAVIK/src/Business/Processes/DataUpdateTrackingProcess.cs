/*
 * Wraps IDataUpdateTrackingService for the business layer. Each method creates a fresh proxy from
 * the factory, runs one service call through Call, and converts between data and business entities
 * with the ToBusinessEntity and ToDataEntity translations. Only the two read methods,
 * GetByTypeAndServiceTool and GetByType, open a session before the call and close it in finally.
 * The other methods call the proxy without opening a session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using ITerritory = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITerritory;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class DataUpdateTrackingProcess : IDataUpdateTrackingProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public DataUpdateTrackingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IDataUpdateTracking InitializeDataUpdateTracking()
        {
            // Builds a new business entity locally without calling the service.
            return new DataUpdateTracking();
        }

        public IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList runs inside the try, so the service result is fully read and translated
                // before the finally closes the session. A lazy Select would otherwise be
                // enumerated only after CloseSession had run.
                return
                    _proxyFactory.CreateProxy<IDataUpdateTrackingService>()
                        .Call(x => x.GetByTypeAndServiceTool(type, serviceTool))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data, bool loadAll)
        {
            // loadAll is handed to ToDataEntity for the conversion, and the record the service
            // returns is translated back and returned.
            return _proxyFactory.CreateProxy<IDataUpdateTrackingService>().Call(x => x.SaveDataUpdateTracking(data.ToDataEntity(loadAll))).ToBusinessEntity();
        }

        public IList<Tuple<EntityType, int>> GetChangedEntities()
        {
            // The service returns each entity type as a string. Enum.Parse maps it to EntityType
            // by member name, and a string that names no member throws ArgumentException, which
            // fails the whole call.
            return
                _proxyFactory.CreateProxy<IDataUpdateTrackingService>().Call(x => x.GetChangedEntities())
                    .Select(x => new Tuple<EntityType, int>((EntityType)Enum.Parse(typeof(EntityType), x.Item1), x.Item2)).ToList();
        }

        public IList<IDataUpdateTracking> GetByType(string type)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IDataUpdateTrackingService>()
                        .Call(x => x.GetByType(type))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public bool GetCanBulkLoad(string type, IList<string> dependencyTypes)
        {
            // The dependency type names are forwarded unchanged, and the boolean answer comes
            // straight from the service.
            return _proxyFactory.CreateProxy<IDataUpdateTrackingService>().Call(x => x.GetCanBulkLoad(type, dependencyTypes));
        }

        public void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IEnumerable<ITerritory> territories)
        {
            // The territories are converted to data entities and collected into a list before the
            // call, so the service receives a materialized list rather than a lazy sequence.
            _proxyFactory.CreateProxy<IDataUpdateTrackingService>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad(entityName, sequenceNumber, territories.Select(y => y.ToDataEntity()).ToList()));
        }
    }
}
