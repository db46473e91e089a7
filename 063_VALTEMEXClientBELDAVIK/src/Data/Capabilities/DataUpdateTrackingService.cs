/*
 * Stores and looks up per-data-type update-tracking records, and reports from them whether a type
 * may be bulk loaded. Each method opens its own session from the injected data access component
 * and disposes it before returning, so every query is run inside the using block with ToList,
 * FirstOrDefault or Any. The bulk-load flow is a check with GetCanBulkLoad followed by
 * SaveDataUpdateTrackingFromBulkLoad, which marks the records of that type as bulk loaded and so
 * feeds later checks for types that depend on it.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DataUpdateTrackingService : IDataUpdateTrackingService
    {
        private readonly IDataAccessComponent _dac;

        public DataUpdateTrackingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool)
        {
            using (var session = _dac.Open())
            {
                // A null tool name selects only records that have no service tool at all, which
                // the join below could not match, because that path compares on the joined tool's
                // name.
                if (serviceTool == null)
                {
                    return session.Query<IDataUpdateTracking>()
                        .Where(dut => dut.DataType == type && dut.ServiceTool == null)
                        .ToList();
                }

                // Records are matched by the service tool's name rather than its id, by joining
                // each record to the ServiceTool table on the tool id.
                return session.Query<IDataUpdateTracking>()
                    .Join(session.Query<ServiceTool>(),
                          dut => dut.ServiceTool.Id,
                           st => st.Id,
                           (dut, st) => new { dut, st })
                     .Where(x => x.dut.DataType == type && x.st.Name == serviceTool)
                     .Select(x => x.dut).ToList();
            }
        }

        public IList<IDataUpdateTracking> GetByType(string type)
        {
            using (var session = _dac.Open())
            {
                return session.Query<IDataUpdateTracking>()
                              .Where(x => x.DataType == type)
                              .ToList();
            }
        }

        public IList<System.Tuple<string, int>> GetChangedEntities()
        {
            using (var session = _dac.Open())
            {
                // The session is cast to IDataExecuter to run the named "GetChangedEntities"
                // command, and each result row becomes a pair of its EntityName and Count columns.
                return ((IDataExecuter)session).Execute("GetChangedEntities", null, true)
                              .Rows
                              .Cast<System.Data.DataRow>()
                              .Select(row => new System.Tuple<string, int>((string)row["EntityName"], (int)row["Count"]))
                              .ToList();
            }
        }

        /// <summary>
        /// Returns true only if every dependency type is already bulk loaded and the type itself
        /// has no record yet. For example, with dependencies ["A"], where A's record has BulkLoaded
        /// set and B has no record, B gives true; an empty dependency list reduces to the second
        /// check alone.
        /// </summary>
        public bool GetCanBulkLoad(string type, IList<string> dependencyTypes)
        {
            using (var session = _dac.Open())
            {
                foreach (var dependencyType in dependencyTypes)
                {
                    // Only the first record found for each dependency is checked, so other records
                    // of the same type are not looked at.
                    var dataUpdateTracking = session.Query<IDataUpdateTracking>()
                                                    .FirstOrDefault(x => x.DataType == dependencyType);

                    if (dataUpdateTracking == null || !dataUpdateTracking.BulkLoaded)
                    {
                        return false;
                    }
                }

                return !session.Query<IDataUpdateTracking>()
                               .Any(x => x.DataType == type);
            }
        }

        public IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data)
        {
            using (var session = _dac.Open())
            {
                // The id returned by Save is written back into the caller's object, which needs a
                // non-null EntityId.
                data.EntityId.Id = session.Save(data);
                return data;
            }
        }

        /// <summary>
        /// Upserts one record per territory, keyed on entity name, service territory and service
        /// provider; an empty territory list saves nothing.
        /// </summary>
        public void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IList<ITerritory> territories)
        {
            using (var session = _dac.Open())
            {
                foreach (var territory in territories)
                {
                    var dataUpdateTracking = session.Query<IDataUpdateTracking>()
                                                    .FirstOrDefault(x => x.DataType == entityName
                                                                         && x.Territory.ServiceTerritory ==
                                                                         territory.ServiceTerritory
                                                                         && x.ServiceProviderId ==
                                                                         territory.ServiceProvider);

                    if (dataUpdateTracking == null)
                    {
                        dataUpdateTracking = new DataUpdateTracking
                                             {
                                                 DataType = entityName,
                                                 ServiceProviderId = territory.ServiceProvider,
                                                 Territory = territory
                                             };
                    }

                    // Existing and new records alike end up bulk loaded, enabled and stamped with
                    // the given sequence number.
                    dataUpdateTracking.BulkLoaded = true;
                    dataUpdateTracking.Disabled = false;
                    dataUpdateTracking.SequenceNumber = sequenceNumber;
                    session.Save(dataUpdateTracking);
                }
            }
        }
    }
}
