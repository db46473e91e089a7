/*
 * Maintains manufacturer records. It bulk-loads them from a file and records that load in
 * data-update tracking, looks them up by id, name or model type, upserts them by name, and deletes
 * them. Each method opens its own data-access session. A manufacturer with a null `ServerId`
 * counts as "changed", and both `GetChangedManufacturers` and `ChangedManufacturersExist` rely on
 * that test. Deletion by entity is refused while any model still references the manufacturer.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ManufacturerService : IManufacturerService
    {
        private readonly IDataAccessComponent _dac;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public ManufacturerService(IDataAccessComponent dac, IDataUpdateTrackingService dataUpdateTrackingService)
        {
            _dac = dac;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        public void BulkLoadManufacturersFromFile(string path, int sequenceNumber)
        {
            using (var da = _dac.Open())
            {
                // Runs the bulk-load script built for the `Manufacturer` data type from the file
                // path. Only afterwards is the tracking entry saved with the caller's
                // `sequenceNumber`, marked bulk-loaded and not disabled.
                da.Execute(Utility.GetBulkLoadScript("Manufacturer", path));

                //update the sequence number to server value
                _dataUpdateTrackingService.SaveDataUpdateTracking(new DataUpdateTracking()
                {
                    BulkLoaded = true,
                    DataType = "Manufacturer",
                    Disabled = false,
                    SequenceNumber = sequenceNumber,
                });
            }
        }

        public IManufacturer GetManufacturer(Identifier<IManufacturer> manufacturerId)
        {
            using (var da = _dac.Open())
            {
                return da.Read<Manufacturer>(manufacturerId.Id);
            }
        }

        public IManufacturer GetManufacturerByName(string manufacturerName)
        {
            using (var da = _dac.Open())
            {
                return da.Query<Manufacturer>().FirstOrDefault(m => m.Name == manufacturerName);
            }
        }

        public IManufacturer AddUpdateManufacturer(IManufacturer manufacturer)
        {
            using (var da = _dac.Open())
            {
                // The name acts as the natural key. When a manufacturer with the same name exists,
                // its id is copied so the following `Save` updates that row instead of adding a
                // duplicate. A new name keeps whatever id the caller supplied.
                var existent = da.Query<Manufacturer>().FirstOrDefault(m => m.Name == manufacturer.Name);
                if (existent != null)
                {
                    manufacturer.EntityId.Id = existent.EntityId.Id;
                }
                // Saving goes through the entity's own `Save`, which requires the concrete
                // `Manufacturer` type. Its returned id is written back onto the argument.
                manufacturer.EntityId.Id = ((Manufacturer)manufacturer).Save(da);
                return manufacturer;
            }
        }

        public IList<IManufacturer> GetChangedManufacturers()
        {
            using (var da = _dac.Open())
            {
                // Selects every manufacturer whose `ServerId` is null and returns it as a
                // materialized list.
                return da.Query<Manufacturer>().Where(m =>m.ServerId==null).ToList<Manufacturer>().Cast<IManufacturer>().ToList();
            }
        }

        public IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName)
        {
            using (var da = _dac.Open())
            {
                // Walks from models of the named type to their manufacturers. `Distinct` makes a
                // manufacturer with several such models appear once.
                return da.Query<Model>().Where(mod => mod.ModelType.Name == modelTypeName).Select(mod => mod.Manufacturer).Distinct().ToList<IManufacturer>().ToList();
            }
        }

        public void DeleteManufacturer(IManufacturer manufacturer)
        {
            using (var da = _dac.Open())
            {
                // Deletes only when no model refers to this manufacturer. Otherwise the call
                // returns without any effect or error.
                if (da.Query<Model>().Count(x => x.Manufacturer == (Manufacturer)manufacturer) == 0)
                {
                    // The manufacturer is reloaded by id so the entity deleted belongs to this
                    // session.
                    var manufacturerDB = da.Read<Manufacturer>(manufacturer.EntityId.Id);
                    da.Delete(manufacturerDB);
                }
            }
            
        }

        public void DeleteManufacturerByServerId(long serverId)
        {
            using (var da = _dac.Open())
            {
                // The `HasValue` test excludes manufacturers that have no server id. Only the
                // first match is deleted, and an unknown `serverId` does nothing.
                var manufacturer = da.Query<Manufacturer>().FirstOrDefault(x => x.ServerId.HasValue && x.ServerId.Value == serverId);
                if (manufacturer != null)
                {
                    da.Delete(manufacturer);
                }
            }
        }

        public bool ChangedManufacturersExist()
        {
            using (var da = _dac.Open())
            {
                // Uses the same null-`ServerId` test as `GetChangedManufacturers` but answers with
                // `Any`, without loading the rows.
                return da.Query<Manufacturer>().Any(m => m.ServerId ==null);
            }            
        }

        public System.Data.DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelTypeId, string query, int count)
        {
            using (var da = _dac.Open())
            {
                // Executes the named database command `GetFastManufacturerList` with the model
                // type id, the search text and the row limit. The text and the limit are bound
                // explicitly as string and 32-bit integer. Results come back as a `DataTable`
                // rather than as entities.
                return da.Execute("GetFastManufacturerList", new List<IParameter>()
                {
                    da.GetParameter("ModelTypeID", modelTypeId.Id),
                    da.GetParameter("ManufacturerQuery", query, NHibernateUtil.String),
                    da.GetParameter("Count", count, NHibernateUtil.Int32)
                }, true);
            }
        }

        public IEnumerable<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId)
        {
            using (var da = _dac.Open())
            {
                // The query is evaluated before its session is disposed on return, so the
                // result can be enumerated later.
                return
                    da.Query<Model>()
                        .Where(m => m.ModelType.Id == modelTypeId)
                        .Select(m => m.Manufacturer)
                        .Distinct()
                        .ToList();
            }
        }

        public IList<IManufacturer> GetApprovedManufacturers()
        {
            using (var da = _dac.Open())
            {
                // Returns only manufacturers flagged `Approved`, materialized before the session
                // closes.
                return da.Query<Manufacturer>().Where(m => m.Approved).ToList().Cast<IManufacturer>().ToList();
            }
        }
    }
}
