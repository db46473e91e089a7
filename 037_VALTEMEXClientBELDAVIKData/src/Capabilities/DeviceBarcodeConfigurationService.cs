/*
 * Reads and writes barcode configuration records for devices, opening a new data access session
 * from the injected component in each method and disposing it before returning. Records are found
 * by stored id, by device id, or by device serial number together with the customer location
 * number. A record counts as changed when its DataHasChanged flag is true or its ServerId is null.
 * Changed records can be checked for, listed, and then have their flag cleared one at a time.
 * Downloaded data goes through a named scalar command, and whole files go through a bulk-load
 * script.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DeviceBarcodeConfigurationService : IDeviceBarcodeConfigurationService
    {
        private readonly IDataAccessComponent _dac;

        public DeviceBarcodeConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// ToList runs the query while the session is still open. The cast to the interface then
        /// happens on the loaded list.
        /// </summary>
        public IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations()
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceBarcodeConfiguration>()
                          .Select(m => m)
                          .ToList()
                          .Cast<IDeviceBarcodeConfiguration>()
                          .ToList();
            }
        }

        /// <summary>
        /// Reads a single record by the numeric value held in the typed identifier.
        /// </summary>
        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id)
        {
            using (var dao = _dac.Open())
            {
                return dao.Read<DeviceBarcodeConfiguration>(id.Id);
            }
        }

        /// <summary>
        /// Both conditions must match on the related device and its customer. FirstOrDefault
        /// returns null when no record matches, or only the first if several do.
        /// </summary>
        public IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceBarcodeConfiguration>()
                    .Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when the device has no barcode configuration.
        /// </summary>
        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfigurationByDevice(long deviceId)
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceBarcodeConfiguration>()
                    .FirstOrDefault(x => x.Device.Id == deviceId);
            }
        }

        /// <summary>
        /// Passes the server's ids and the instrument type to the named command and returns its
        /// scalar result as a long.
        /// </summary>
        public long AddUpdateDeviceBarcodeConfigurationDownload(DeviceBarcodeConfigurationContract configuration)
        {
            using (var dao = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    dao.GetParameter("ServerId", configuration.ServerId),
                    dao.GetParameter("DeviceServerId", configuration.DeviceServerId),
                    dao.GetParameter("BarcodeInstrumentType", configuration.BarcodeInstrumentType)
                };
                return dao.ExecuteScalar<long>("AddUpdateDeviceBarcodeConfigurationDownload", parameters, true);
            }
        }

        /// <summary>
        /// Uses the same predicate as GetChangedDeviceBarcodeConfigurations, so a true result here
        /// means that list is non-empty.
        /// </summary>
        public bool GetChangedDeviceBarcodeConfigurationsExist()
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceBarcodeConfiguration>()
                    .Where(d => d.DataHasChanged == true || d.ServerId == null).Any();
            }
        }

        public IList<IDeviceBarcodeConfiguration> GetChangedDeviceBarcodeConfigurations()
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceBarcodeConfiguration>()
                    .Where(c => c.DataHasChanged == true || c.ServerId == null)
                    .ToList<DeviceBarcodeConfiguration, IDeviceBarcodeConfiguration>();
            }
        }

        /// <summary>
        /// Clears the flag and saves in a new session. A record whose ServerId is still null still
        /// matches the changed predicate after this call.
        /// </summary>
        public void UpdateDeviceBarcodeConfigurationChangedFlag(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (var dao = _dac.Open())
            {
                deviceBarcodeConfiguration.DataHasChanged = false;
                dao.Save(deviceBarcodeConfiguration);
            }
        }

        /// <summary>
        /// Builds a load script for the DeviceBarcodeConfiguration table from the file path and
        /// runs it with no parameters.
        /// </summary>
        public void BulkLoadDeviceBarcodeConfigurationsFromFile(string path)
        {
            using (var dao = _dac.Open())
            {
                dao.Execute(Utility.GetBulkLoadScript("DeviceBarcodeConfiguration", path), null, false);
            }
        }

        /// <summary>
        /// Upserts by device. The argument must be a DeviceBarcodeConfiguration, or the cast before
        /// Save throws InvalidCastException.
        /// </summary>
        public IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (var dao = _dac.Open())
            {
                var existing = dao.Query<DeviceBarcodeConfiguration>()
                        .FirstOrDefault(m => m.Device.Id == deviceBarcodeConfiguration.Device.Id);
                // When a row already exists for the same device, its id is copied onto the
                // argument. Example: device 7 already has row 42, so the argument is saved
                // carrying id 42.
                if (existing != null)
                {
                    deviceBarcodeConfiguration.EntityId.Id = existing.EntityId.Id;
                }

                // The id returned by Save overwrites the argument's id, so the caller's object and
                // the returned value both carry the stored id.
                deviceBarcodeConfiguration.EntityId.Id = ((DeviceBarcodeConfiguration)deviceBarcodeConfiguration).Save(dao);

                return deviceBarcodeConfiguration;
            }
        }

        public void DeleteDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (var dao = _dac.Open())
            {
                dao.Delete(deviceBarcodeConfiguration);
            }
        }

    }
}
