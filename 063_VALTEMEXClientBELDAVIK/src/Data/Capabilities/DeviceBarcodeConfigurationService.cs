/*
 * Stores one barcode configuration per device and moves these records between the local database
 * and server sync. Reads are LINQ queries on a fresh session for each call. Downloads are handed
 * to a stored procedure that takes server ids. Local edits are tracked by the DataHasChanged flag
 * together with a missing ServerId. GetChangedDeviceBarcodeConfigurationsExist and
 * GetChangedDeviceBarcodeConfigurations select pending rows with one filter, and
 * UpdateDeviceBarcodeConfigurationChangedFlag clears only the flag part of that filter.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Common;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.MessageContractAssemblers;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DeviceBarcodeConfigurationService : IDeviceBarcodeConfigurationService
    {
        private readonly IDataAccessComponent _dac;

        public DeviceBarcodeConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations()
        {
            using (IDataAccess da = _dac.Open())
            {
                // Materializes the concrete entities first and then casts each one to the
                // interface, so the cast runs in memory after the query.
                return da.Query<DeviceBarcodeConfiguration>().Select(m => m).ToList().Cast<IDeviceBarcodeConfiguration>().ToList();
            }
        }

        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Reads by the numeric Id held in the typed identifier.
                return da.Read<DeviceBarcodeConfiguration>(id.Id);
            }
        }

        public IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Both the device serial number and its customer's location number must match.
                // Returns the first such row, or null.
                return
                    da.Query<DeviceBarcodeConfiguration>()
                        .Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber)
                        .FirstOrDefault();
            }
        }

        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfigurationByDevice(long deviceId)
        {
            using (IDataAccess da = _dac.Open())
            {
                return da.Query<DeviceBarcodeConfiguration>().FirstOrDefault(x => x.Device.Id == deviceId);
            }
        }

        public long AddUpdateDeviceBarcodeConfigurationDownload(DeviceBarcodeConfigurationContract configuration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Parameters are matched by name to the stored procedure, and their types are left
                // for GetParameter to work out. The procedure receives server ids, not local ids.
                List<IParameter> pars = new List<IParameter>
                {
                    da.GetParameter("ServerId", configuration.ServerId),
                    da.GetParameter("DeviceServerId", configuration.DeviceServerId),
                    da.GetParameter("BarcodeInstrumentType", configuration.BarcodeInstrumentType)
                };

                // The long scalar returned by the procedure goes straight back to the caller.
                return da.ExecuteScalar<long>("AddUpdateDeviceBarcodeConfigurationDownload", pars, true);
            }
        }

        public bool GetChangedDeviceBarcodeConfigurationsExist()
        {
            using (IDataAccess da = _dac.Open())
            {
                // A row counts as changed when DataHasChanged is set or when it has no ServerId
                // yet.
                return da.Query<DeviceBarcodeConfiguration>().Where(d => d.DataHasChanged || !d.ServerId.HasValue).Any();
            }
        }

        public IList<IDeviceBarcodeConfiguration> GetChangedDeviceBarcodeConfigurations()
        {
            using (IDataAccess da = _dac.Open())
            {
                // Uses the same filter as the existence check, so the two always agree. The
                // two-type ToList overload returns the rows typed as the interface.
                return da.Query<DeviceBarcodeConfiguration>().Where(c => c.DataHasChanged || !c.ServerId.HasValue).ToList<DeviceBarcodeConfiguration, IDeviceBarcodeConfiguration>();
            }
        }

        public void UpdateDeviceBarcodeConfigurationChangedFlag(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Clearing DataHasChanged does not remove a row without a ServerId from the
                // changed set; that row keeps matching until a ServerId is set. The flag is
                // changed on the passed object itself, so the caller's instance shows the change
                // too.
                deviceBarcodeConfiguration.DataHasChanged = false;
                da.Save(deviceBarcodeConfiguration);
            }
        }

        public void BulkLoadDeviceBarcodeConfigurationsFromFile(string path)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Utility.GetBulkLoadScript builds the script from the DeviceBarcodeConfiguration
                // name and the file path, and the script runs with no parameters.
                da.Execute(Utility.GetBulkLoadScript("DeviceBarcodeConfiguration", path), null, false);
            }
        }

        public IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Looks for an existing configuration on the same device, so Device must be set on
                // the argument. Copying that row's Id onto the incoming object makes the save
                // below update the row instead of adding a second configuration for the device.
                var item = da.Query<DeviceBarcodeConfiguration>().FirstOrDefault(m => m.Device.Id == deviceBarcodeConfiguration.Device.Id);

                if (item != null)
                {
                    deviceBarcodeConfiguration.EntityId.Id = item.EntityId.Id;
                }

                // The argument must be a DeviceBarcodeConfiguration. For any other
                // IDeviceBarcodeConfiguration the as-cast gives null and the Save call throws. The
                // Id that Save returns is written back, and the same instance is returned.
                deviceBarcodeConfiguration.EntityId.Id = (deviceBarcodeConfiguration as DeviceBarcodeConfiguration).Save(da);
                return deviceBarcodeConfiguration;
            }
        }


        public void DeleteDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Deletes the passed instance as given, without looking it up first.
                da.Delete(deviceBarcodeConfiguration);
            }
        }
    }
}
