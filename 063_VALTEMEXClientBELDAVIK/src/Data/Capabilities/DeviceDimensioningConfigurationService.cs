/*
 * Keeps one dimensioning configuration per device and syncs these records with the server, using
 * the same pattern as the barcode configurations. It can query by device, or by customer location
 * number and serial number. It adds or updates with the device as the key, sends server downloads
 * to a stored procedure, and selects rows for upload with a change filter. Every public method
 * opens and disposes its own data session, so no session lasts beyond one call. The download path
 * flattens the contract's nested size values into one named, typed parameter per dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Common;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.MessageContractAssemblers;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Contracts;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DeviceDimensioningConfigurationService : IDeviceDimensioningConfigurationService
    {
        private readonly IDataAccessComponent _dac;
        private readonly ILengthUnitOfMeasureService _luof;
        private readonly ISpeedUnitOfMeasureService _suof;
        private readonly IDimensionerTypeLocalizationService _dtls;

        public DeviceDimensioningConfigurationService(IDataAccessComponent dac,
            ISpeedUnitOfMeasureService suof,
            ILengthUnitOfMeasureService luof,
            IDimensionerTypeLocalizationService dtls)
        {
            _dac = dac;
            _luof = luof;
            _suof = suof;
            _dtls = dtls;
        }

        public IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Matches on the device's Id, not on the DeviceServerId used by the download.
                // Returns the first match, or null.
                return da.Query<DeviceDimensioningConfiguration>().Where(c => c.Device.Id == deviceId).FirstOrDefault();
            }
        }

        public IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Finds any existing configuration for the same device, so Device must be set on
                // the argument. Copying that row's Id onto the incoming object makes the save
                // update that row, which keeps one configuration per device.
                var item = da.Query<DeviceDimensioningConfiguration>().FirstOrDefault(m => m.Device.Id == deviceDimensioningConfiguration.Device.Id);

                if (item != null)
                {
                    deviceDimensioningConfiguration.EntityId.Id = item.EntityId.Id;
                }

                // The argument must be a DeviceDimensioningConfiguration, because the as-cast
                // gives null for any other implementation and the Save call would then throw. The
                // Id that Save returns is written back onto the instance, and that same instance
                // is returned.
                deviceDimensioningConfiguration.EntityId.Id = (deviceDimensioningConfiguration as DeviceDimensioningConfiguration).Save(da);
                return deviceDimensioningConfiguration;
            }
        }

        public IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Both the serial number and the customer's location number must match. Returns
                // the first such row, or null.
                return
                    da.Query<DeviceDimensioningConfiguration>()
                        .Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber)
                        .FirstOrDefault();
            }
        }

        public long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Every parameter gets an explicit NHibernate type, while the barcode download
                // gives GetParameter no type. MaxObjectSize, MinObjectSize, Readability and
                // Tolerance are each split into height, width and length, making twenty parameters
                // in all. All four must be non-null on the contract because their members are read
                // directly. The unit-of-measure and dimensioner-type values are passed as strings,
                // not as ids of local rows.
                List<IParameter> pars = new List<IParameter>
                {
                    da.GetParameter("ServerId", deviceDimensioningConfigurationDownload.ServerId, NHibernateUtil.Int64),
                    da.GetParameter("DeviceServerId", deviceDimensioningConfigurationDownload.DeviceServerId, NHibernateUtil.Int64),
                    da.GetParameter("Name", deviceDimensioningConfigurationDownload.Name, NHibernateUtil.String),                  
                    da.GetParameter("MaxConveyorSpeed", deviceDimensioningConfigurationDownload.MaxConveyorSpeed, NHibernateUtil.Decimal),
                    da.GetParameter("MaxObjectSizeHeight", deviceDimensioningConfigurationDownload.MaxObjectSize.Heigth, NHibernateUtil.Decimal),
                    da.GetParameter("MaxObjectSizeWidth", deviceDimensioningConfigurationDownload.MaxObjectSize.Width, NHibernateUtil.Decimal),
                    da.GetParameter("MaxObjectSizeLength", deviceDimensioningConfigurationDownload.MaxObjectSize.Length, NHibernateUtil.Decimal),
                    da.GetParameter("MinObjectSizeHeight", deviceDimensioningConfigurationDownload.MinObjectSize.Heigth, NHibernateUtil.Decimal),
                    da.GetParameter("MinObjectSizeWidth", deviceDimensioningConfigurationDownload.MinObjectSize.Width, NHibernateUtil.Decimal),
                    da.GetParameter("MinObjectSizeLength", deviceDimensioningConfigurationDownload.MinObjectSize.Length, NHibernateUtil.Decimal),
                    da.GetParameter("ReadabilityHeight", deviceDimensioningConfigurationDownload.Readability.Heigth, NHibernateUtil.Decimal),
                    da.GetParameter("ReadabilityWidth", deviceDimensioningConfigurationDownload.Readability.Width, NHibernateUtil.Decimal),
                    da.GetParameter("ReadabilityLength", deviceDimensioningConfigurationDownload.Readability.Length, NHibernateUtil.Decimal),
                    da.GetParameter("ToleranceHeight", deviceDimensioningConfigurationDownload.Tolerance.Heigth, NHibernateUtil.Decimal),
                    da.GetParameter("ToleranceWidth", deviceDimensioningConfigurationDownload.Tolerance.Width, NHibernateUtil.Decimal),
                    da.GetParameter("ToleranceLength", deviceDimensioningConfigurationDownload.Tolerance.Length, NHibernateUtil.Decimal),
                    da.GetParameter("ConveyorSpeedUnitOfMeasure", deviceDimensioningConfigurationDownload.ConveyorSpeedUnitOfMeasure, NHibernateUtil.String),
                    da.GetParameter("DimensionerType", deviceDimensioningConfigurationDownload.DimensionerType, NHibernateUtil.String),
                    da.GetParameter("LengthUnitOfMeasure", deviceDimensioningConfigurationDownload.LengthUnitOfMeasure, NHibernateUtil.String),
                    da.GetParameter("CustomConfiguration", deviceDimensioningConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean)
                };

                // The procedure is named like the method. The long scalar it returns is handed
                // back unchanged.
                return da.ExecuteScalar<long>("AddUpdateDeviceDimensioningConfigurationDownload", pars, true);
            }
        }

        public bool GetChangedDeviceDimensioningConfigurationsExist()
        {
            using (IDataAccess da = _dac.Open())
            {
                // A row is pending when DataHasChanged is set or when it has no ServerId yet.
                return da.Query<DeviceDimensioningConfiguration>().Where(d => d.DataHasChanged || !d.ServerId.HasValue).Any();
            }
        }

        public IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations()
        {
            using (IDataAccess da = _dac.Open())
            {
                // Uses the same filter as the existence check above, so the two always agree. The
                // rows come back typed as the interface.
                return da.Query<DeviceDimensioningConfiguration>().Where(c => c.DataHasChanged || !c.ServerId.HasValue).ToList<DeviceDimensioningConfiguration, IDeviceDimensioningConfiguration>();
            }
        }

        public void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Clearing the flag leaves a row without a ServerId in the pending set until a
                // ServerId is set. The flag is changed on the caller's instance before the save.
                deviceDimensioningConfiguration.DataHasChanged = false;
                da.Save(deviceDimensioningConfiguration);
            }
        }

        public void BulkLoadDeviceDimensioningConfigurationsFromFile(string path)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Utility.GetBulkLoadScript builds the script from the
                // DeviceDimensioningConfiguration name and the path, and the script runs with no
                // parameters.
                da.Execute(Utility.GetBulkLoadScript("DeviceDimensioningConfiguration", path), null, false);
            }
        }

        public void DeleteDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (IDataAccess da = _dac.Open())
            {
                // Deletes the passed instance as given, with no lookup by device first.
                da.Delete(deviceDimensioningConfiguration);
            }
        }
    }
}
