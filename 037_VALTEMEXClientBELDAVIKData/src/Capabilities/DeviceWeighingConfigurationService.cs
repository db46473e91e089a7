using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    /// <summary>
    /// <b>Layered Service Component - Capability</b>
    /// Service capability methods used to aggregate data from the data DAC and provide capability level functions and properties.
    /// </summary>
    internal class DeviceWeighingConfigurationService : IDeviceWeighingConfigurationService {
        /// <summary>
        /// Every method opens its own session and disposes it before returning, so no session is
        /// shared between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        /// <param name="dac">The data access component</param>
        /// <param name="dataUpdateTrackingService">The data tracking service</param>
        public DeviceWeighingConfigurationService(IDataAccessComponent dac, IDataUpdateTrackingService dataUpdateTrackingService) {
            _dac = dac;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        /// <summary>
        /// Gets the Scale Configuration with the specified Customer and Serial Number.
        /// </summary>
        /// <param name="customerLocationNumber">Customer Location Number</param>
        /// <param name="serialNumber">Serial Number</param>
        /// <returns>The Scale Configuration</returns>
        public IDeviceWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber) {
            using (var session = _dac.Open()) {
                // FirstOrDefault runs the query while the session is still open and returns null
                // when no device matches both numbers.
                return session.Query<DeviceWeighingConfiguration>().Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the Device Weighing Configuration with the specified Device.
        /// </summary>
        /// <param name="deviceId">The Device Id to lookup</param>
        /// <returns>The Device Weighing Configuration</returns>
        public IDeviceWeighingConfiguration GetDeviceWeighingConfigurationByDevice(Identifier<IDevice> deviceId) {
            using (var session = _dac.Open()) {
                // Returns null when no configuration is linked to the device.
                return session.Query<DeviceWeighingConfiguration>().Where(c => c.Device != null && c.Device.Id == deviceId.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Save a Device Weighing Configuration
        /// </summary>
        /// <param name="deviceWeighingConfiguration">The Device Weighing Configuration to save</param>
        /// <returns>The saved Device Weighing Configuration</returns>
        public IDeviceWeighingConfiguration AddUpdateDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration) {
            using (var session = _dac.Open()) {
                // Device must be set on the argument, because its Id is read here.
                var dwc = ((from c in session.Query<DeviceWeighingConfiguration>()
                            where c.Device.Id == deviceWeighingConfiguration.Device.Id
                            select c)).FirstOrDefault();

                // Reuses the id of the configuration already stored for this device, so the save
                // does not add a second configuration for the same device.
                if (dwc != null)
                    deviceWeighingConfiguration.EntityId.Id = dwc.EntityId.Id;

                // A missing Class is filled from the stored Class rows, and First() throws if that
                // lookup finds nothing.
                if(deviceWeighingConfiguration.Class == null)
                    deviceWeighingConfiguration.Class = (from c in session.Query<Entities.Class>() where c.Name == "" select c).First();

                // The argument must be a concrete DeviceWeighingConfiguration or the cast throws.
                // The caller's object gets the saved id and is returned.
                deviceWeighingConfiguration.EntityId.Id = ((DeviceWeighingConfiguration)deviceWeighingConfiguration).Save(session);
                return deviceWeighingConfiguration;
            }
        }


        /// <summary>
        /// Add, Update, or Delete the Device Weighing Configuration Download
        /// </summary>
        /// <param name="deviceWeighingConfigurationDownload"></param>
        /// <returns></returns>
        public long AddUpdateDeviceWeighingConfigurationDownload(DeviceWeighingConfigurationContract deviceWeighingConfigurationDownload) {
            // Takes in a configuration downloaded from the server, keyed by ServerId and
            // DeviceServerId.
            using (var session = _dac.Open()) {
                var parameters = new List<IParameter> {
                    session.GetParameter("ServerId", deviceWeighingConfigurationDownload.ServerId, NHibernateUtil.Int64), 
                    session.GetParameter("DeviceServerId", deviceWeighingConfigurationDownload.DeviceServerId, NHibernateUtil.Int64),
                    session.GetParameter("Name", deviceWeighingConfigurationDownload.Name, NHibernateUtil.String), 
                    session.GetParameter("Capacity1", deviceWeighingConfigurationDownload.Capacity1, NHibernateUtil.Decimal),
                    session.GetParameter("Capacity2", deviceWeighingConfigurationDownload.Capacity2, NHibernateUtil.Decimal),
                    session.GetParameter("Capacity3", deviceWeighingConfigurationDownload.Capacity3, NHibernateUtil.Decimal), 
                    session.GetParameter("Capacity4", deviceWeighingConfigurationDownload.Capacity4, NHibernateUtil.Decimal),
                    session.GetParameter("d1", deviceWeighingConfigurationDownload.D1, NHibernateUtil.Decimal), 
                    session.GetParameter("d2", deviceWeighingConfigurationDownload.D2, NHibernateUtil.Decimal), 
                    session.GetParameter("d3", deviceWeighingConfigurationDownload.D3, NHibernateUtil.Decimal),
                    session.GetParameter("d4", deviceWeighingConfigurationDownload.D4, NHibernateUtil.Decimal), 
                    session.GetParameter("e1", deviceWeighingConfigurationDownload.E1, NHibernateUtil.Decimal), 
                    session.GetParameter("e2", deviceWeighingConfigurationDownload.E2, NHibernateUtil.Decimal),
                    session.GetParameter("e3", deviceWeighingConfigurationDownload.E3, NHibernateUtil.Decimal), 
                    session.GetParameter("e4", deviceWeighingConfigurationDownload.E4, NHibernateUtil.Decimal),
                    session.GetParameter("RangeType", deviceWeighingConfigurationDownload.RangeType, NHibernateUtil.String),
                    session.GetParameter("Class", deviceWeighingConfigurationDownload.Class, NHibernateUtil.String),
                    session.GetParameter("UnitOfMeasure", deviceWeighingConfigurationDownload.UnitOfMeasure, NHibernateUtil.String),
                    session.GetParameter("InstrumentType", deviceWeighingConfigurationDownload.InstrumentType, NHibernateUtil.String), 
                    session.GetParameter("Ranges", deviceWeighingConfigurationDownload.Ranges, NHibernateUtil.Int32), 
                    session.GetParameter("CustomConfiguration", deviceWeighingConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean),
                    session.GetParameter("CellId", deviceWeighingConfigurationDownload.CellId, NHibernateUtil.String)
                };

                // The parameter names must match those of the
                // AddUpdateDeviceWeighingConfigurationDownload command, and its scalar result is
                // returned as a long.
                return session.ExecuteScalar<long>("AddUpdateDeviceWeighingConfigurationDownload", parameters, true);
            }
        }

        /// <summary>
        /// Delete a Device Weighing Configuration
        /// </summary>
        /// <param name="deviceWeighingConfiguration">The Device Weighing Configuration to delete</param>
        public void DeleteDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration) {
            using (var session = _dac.Open()) {
                session.Delete(deviceWeighingConfiguration);
            }
        }

        /// <summary>
        /// Checks to see if there any Device Weighing Configurations that have changed
        /// </summary>
        /// <returns><b>True</b> if any Device Weighing Configuration has changed or has not been uploaded yet; otherwise <b>False</b></returns>
        public bool GetChangedDeviceWeighingConfigurationsExist() {
            using (var session = _dac.Open()) {
                // ServerId null marks a configuration never uploaded. This filter must match
                // GetChangedDeviceWeighingConfigurations so that the check and the list agree.
                return session.Query<DeviceWeighingConfiguration>().Where(d => d.DataHasChanged || d.ServerId == null).Any();
            }
        }

        /// <summary>
        /// Gets any of the Device Weighing Configurations that have changed
        /// </summary>
        /// <returns>A list of Device Weighing Configurations that have changed</returns>
        public IList<IDeviceWeighingConfiguration> GetChangedDeviceWeighingConfigurations() {
            using (var session = _dac.Open()) {
                // The list is built before the session closes and holds the entities typed as
                // IDeviceWeighingConfiguration.
                return session.Query<DeviceWeighingConfiguration>().Where(c => c.DataHasChanged || c.ServerId == null).ToList<DeviceWeighingConfiguration, IDeviceWeighingConfiguration>();
            }
        }

        /// <summary>
        /// Set the Device Weighing Configuration Data Changed flag to be false after adding it to the upload list
        /// </summary>
        /// <param name="deviceWeighingConfiguration">The changed Device Weighing Configuration</param>
        public void UpdateDeviceWeighingConfigurationChangedFlag(IDeviceWeighingConfiguration deviceWeighingConfiguration) {
            using (var session = _dac.Open()) {
                // The flag is cleared on the caller's instance before the save, so the instance
                // stays cleared even if the save fails.
                deviceWeighingConfiguration.DataHasChanged = false;
                session.Save(deviceWeighingConfiguration);
            }
        }

        /// <summary>
        /// Loads DeviceWeighingConfiguration rows from the file at path with the script that
        /// Utility.GetBulkLoadScript builds. The call passes no parameters.
        /// </summary>
        public void BulkLoadDeviceWeighingConfigurationsFromFile(string path) {
            using (var session = _dac.Open()) {
                session.Execute(Utility.GetBulkLoadScript("DeviceWeighingConfiguration", path), null, false);
            }
        }
    }
}
