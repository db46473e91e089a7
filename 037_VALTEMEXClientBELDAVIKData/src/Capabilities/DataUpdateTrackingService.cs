/*
 * Reads and writes data update tracking records, opening a data access scope inside each method
 * and fully reading each query with ToList or a single-value operator before the scope is
 * disposed. Lookups filter by data type, and optionally by a service tool name. GetCanBulkLoad
 * decides from the dependency records and the type's own record whether a type may be bulk loaded,
 * and SaveDataUpdateTrackingFromBulkLoad records that state for each territory. GetChangedEntities
 * runs a named command through an IDataExecuter cast instead of a LINQ query.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class DataUpdateTrackingService : IDataUpdateTrackingService
    {
        private readonly IDataAccessComponent _dac;

        public DataUpdateTrackingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool)
        {
            IList<IDataUpdateTracking> results;
            using (var dataAccess = _dac.Open())
            {
                // A null service tool selects only records that have no service tool, while a
                // non-null name goes through the join, so records without a service tool are never
                // returned in that branch.
                if (serviceTool == null)
                {
                    results = dataAccess.Query<IDataUpdateTracking>()
                        .Where(dut => dut.DataType == type && dut.ServiceTool == null)
                        .ToList();
                }
                else
                {
                    results = dataAccess.Query<IDataUpdateTracking>()
                        .Join(dataAccess.Query<ServiceTool>(),
                             dut => dut.ServiceTool.Id,
                             st => st.Id,
                             (dut, st) => new {dut, st})
                             .Where(joined => joined.dut.DataType == type && joined.st.Name == serviceTool)
                             .Select(joined => joined.dut)
                             .ToList();
                }
            }
            return results;
            
        }

        public IList<IDataUpdateTracking> GetByType(string type)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IDataUpdateTracking>()
                    .Where(x => x.DataType == type)
                    .ToList();
            }
        }

        public IList<System.Tuple<string, int>> GetChangedEntities()
        {
            using (var dataAccess = _dac.Open())
            {
                // Each returned row must hold a string EntityName and an int Count; the direct
                // casts throw if a column is missing, null or of another type.
                return ((IDataExecuter)dataAccess).Execute("GetChangedEntities", null, true)
                        .Rows.Cast<DataRow>()
                        .Select(row => new System.Tuple<string, int>((string) row["EntityName"], (int) row["Count"]))
                        .ToList();
            }
        }

        public bool GetCanBulkLoad(string type, IList<string> dependencyTypes)
        {
            using (var dataAccess = _dac.Open())
            {
                // Every dependency type needs a tracking record with BulkLoaded set, but only the
                // first record found per dependency is checked. An empty dependency list skips
                // this loop entirely.
                foreach (var dependencyType in dependencyTypes)
                {
                    IDataUpdateTracking dataUpdate = dataAccess.Query<IDataUpdateTracking>().FirstOrDefault(x => x.DataType == dependencyType);
                    if (dataUpdate == null || !dataUpdate.BulkLoaded)
                        return false;
                }
                // Bulk loading is allowed only when the type itself has no tracking record yet;
                // for example, with all dependencies bulk loaded but the type already tracked, the
                // result is false.
                return !dataAccess.Query<IDataUpdateTracking>().Any(x => x.DataType == type);
            }
        }

        public IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data)
        {
            using (var dataAccess = _dac.Open())
            {
                // The id returned by Save is written back into the caller's object, so the
                // returned instance carries its stored id.
                data.EntityId.Id = dataAccess.Save(data);
            }
            return data;
        }

        public void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IList<ITerritory> territories)
        {
            using (var dataAccess = _dac.Open())
            {
                foreach (var territory in territories)
                {
                    // A record is matched on data type, service territory and service provider,
                    // and a new one is built only when none exists, so repeating a bulk load for
                    // the same territory updates the record instead of adding a second.
                    var updateTracking = dataAccess.Query<IDataUpdateTracking>()
                        .FirstOrDefault(x => x.DataType == entityName && x.Territory.ServiceTerritory == territory.ServiceTerritory && x.ServiceProviderId == territory.ServiceProvider);

                    if (updateTracking == null)
                    {
                        updateTracking = new DataUpdateTracking { DataType = entityName, ServiceProviderId = territory.ServiceProvider, Territory = territory };
                    }
                    // These three fields are set on found and newly created records alike, so an
                    // existing disabled record is re-enabled.
                    updateTracking.BulkLoaded = true;
                    updateTracking.Disabled = false;
                    updateTracking.SequenceNumber = sequenceNumber;

                    dataAccess.Save(updateTracking);
                }
            }
        }
    }
}
