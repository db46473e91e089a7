/*
 * Keeps one automatic weighing configuration per device and tracks which configurations still have
 * to be sent to a server. Local edits are upserted by device id. Server downloads go to a stored
 * procedure that returns an id. Whole tables can also be bulk loaded from a file. A row counts as
 * pending while DataHasChanged is true or it has no ServerId. The changed list and the existence
 * check both use that same filter, and UpdateDeviceAutomaticWeighingConfigurationChangedFlag
 * clears the flag and saves the row. Every method opens and disposes its own context.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class DeviceAutomaticWeighingConfigurationService : IDeviceAutomaticWeighingConfigurationService
    {
        #region = Fields =

        private readonly IDataAccessComponent _dac;

        #endregion = Fields =

        #region = Constructors =

        /// <summary>
        /// The component is stored once here, and every method opens its own context from it.
        /// </summary>
        public DeviceAutomaticWeighingConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion = Constructors =

        #region = Public methods =

        /// <summary>
        /// Adds the update DeviceAutomaticWeighingConfiguration.
        /// </summary>
        /// <param name="deviceAutomaticWeighingConfiguration">The DeviceAutomaticWeighingConfiguration.</param>
        /// <returns></returns>
        public IDeviceAutomaticWeighingConfiguration AddUpdateDeviceAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration)
        {
            using (var context = _dac.Open())
            {
                // Looks up the stored configuration for the same device id. With several matches,
                // only the first is used.
                var existingConfiguration = context.Query<DeviceAutomaticWeighingConfiguration>().FirstOrDefault(m => m.Device.Id == deviceAutomaticWeighingConfiguration.Device.Id);
                if (existingConfiguration != null)
                {
                    // Copying the stored id onto the incoming object links it to the device's
                    // existing row. When nothing matches, the id the caller supplied is left
                    // unchanged.
                    deviceAutomaticWeighingConfiguration.EntityId.Id = existingConfiguration.EntityId.Id;
                }

                // The cast requires the argument to be the concrete
                // DeviceAutomaticWeighingConfiguration class. Any other implementation of the
                // interface throws InvalidCastException here. The id the entity's own Save returns
                // is written back onto the argument, which is then returned.
                deviceAutomaticWeighingConfiguration.EntityId.Id = ((DeviceAutomaticWeighingConfiguration)deviceAutomaticWeighingConfiguration).Save(context);
                return deviceAutomaticWeighingConfiguration;
            }
        }

        /// <summary>
        /// Adds the update DeviceAutomaticWeighingConfiguration download.
        /// </summary>
        /// <param name="deviceAutomaticWeighingConfigurationDownload">The deviceAutomaticWeighingConfiguration download.</param>
        /// <returns></returns>
        public long AddUpdateDeviceAutomaticWeighingConfigurationDownload(
            DeviceAutomaticWeighingConfigurationContract deviceAutomaticWeighingConfigurationDownload)
        {
            using (var context = _dac.Open())
            {
                // The named parameters are bound by name, so the order of the SetParameter calls
                // does not have to follow the order in the SQL text. Each parameter is given an
                // explicit NHibernate type, so null values still bind with a known type. The :Mass
                // parameter carries MassUnitOfMeasure. UniqueResult expects exactly one scalar,
                // and Convert.ToInt64 turns a null result into 0.
                return Convert.ToInt64(context.Session.CreateSQLQuery("EXEC AddUpdateDeviceAutomaticWeighingConfigurationDownload @ServerId = :ServerId, @DeviceServerId = :DeviceServerId, @ChildConfigurationsJson = :ChildConfigurationsJson, @Name = :Name, @MaxBeltSpeed = :MaxBeltSpeed," +
                                                                            "@LaneWidth = :LaneWidth," +
                                                                            "@IsBidirectional = :IsBidirectional," +
                                                                            "@AutomaticWeighingType = :AutomaticWeighingType, @NumberOfLanes = :NumberOfLanes, @WeighingConveyorsPerLanes = :WeighingConveyorsPerLanes, @Class = :Class, @Mass = :Mass," +
                                                                            "@SpeedLengthUnitOfMeasure = :SpeedLengthUnitOfMeasure, @SpeedTimeUnitOfMeasure = :SpeedTimeUnitOfMeasure, @LengthUnitOfMeasure = :LengthUnitOfMeasure, @CustomConfiguration = :CustomConfiguration")
                                                                                .SetParameter("ServerId", deviceAutomaticWeighingConfigurationDownload.ServerId, NHibernate.NHibernateUtil.Int64)
                                                                                .SetParameter("DeviceServerId", deviceAutomaticWeighingConfigurationDownload.DeviceServerId, NHibernateUtil.Int64)
                                                                                .SetParameter("ChildConfigurationsJson", deviceAutomaticWeighingConfigurationDownload.ChildConfigurationsJson, NHibernateUtil.String)
                                                                                .SetParameter("Name", deviceAutomaticWeighingConfigurationDownload.Name, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("AutomaticWeighingType", deviceAutomaticWeighingConfigurationDownload.AutomaticWeighingType, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("NumberOfLanes", deviceAutomaticWeighingConfigurationDownload.NumberOfLanes, NHibernate.NHibernateUtil.Int32)
                                                                                .SetParameter("WeighingConveyorsPerLanes", deviceAutomaticWeighingConfigurationDownload.WeighingConveyorsPerLanes, NHibernate.NHibernateUtil.Int32)
                                                                                .SetParameter("Class", deviceAutomaticWeighingConfigurationDownload.Class, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("Mass", deviceAutomaticWeighingConfigurationDownload.MassUnitOfMeasure, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("SpeedLengthUnitOfMeasure", deviceAutomaticWeighingConfigurationDownload.SpeedLengthUnitOfMeasure, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("SpeedTimeUnitOfMeasure", deviceAutomaticWeighingConfigurationDownload.SpeedTimeUnitOfMeasure, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("LengthUnitOfMeasure", deviceAutomaticWeighingConfigurationDownload.LengthUnitOfMeasure, NHibernate.NHibernateUtil.String)
                                                                                .SetParameter("MaxBeltSpeed", deviceAutomaticWeighingConfigurationDownload.MaxBeltSpeed, NHibernate.NHibernateUtil.Decimal)
                                                                                .SetParameter("LaneWidth", deviceAutomaticWeighingConfigurationDownload.LaneWidth, NHibernate.NHibernateUtil.Decimal)
                                                                                .SetParameter("IsBidirectional", deviceAutomaticWeighingConfigurationDownload.IsBidirectional, NHibernate.NHibernateUtil.Boolean)
                                                                                .SetParameter("CustomConfiguration", deviceAutomaticWeighingConfigurationDownload.CustomConfiguration, NHibernate.NHibernateUtil.Boolean)
                                                                                .UniqueResult());
            }
        }

        /// <summary>
        /// Bulks the load DeviceAutomaticWeighingConfigurations from file.
        /// </summary>
        /// <param name="path">The file path.</param>
        public void BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(string path)
        {
            using (var context = _dac.Open())
            {
                // The script text comes from a helper given the table name and the file path. It
                // runs as a single command with no parameters, inside the context opened just
                // above.
                context.Execute(Utility.GetBulkLoadScript("DeviceAutomaticWeighingConfiguration", path), null, false);
            }
        }

        /// <summary>
        /// Deletes the DeviceAutomaticWeighingConfiguration.
        /// </summary>
        /// <param name="deviceAutomaticWeighingConfiguration">The DeviceAutomaticWeighingConfiguration.</param>
        public void DeleteDeviceAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration)
        {
            using (var context = _dac.Open())
            {
                // Deletes the passed instance directly, without first checking that it is still
                // stored.
                context.Delete(deviceAutomaticWeighingConfiguration);
            }
        }

        /// <summary>
        /// Gets the changed DeviceAutomaticWeighingConfigurations.
        /// </summary>
        /// <returns></returns>
        public IList<IDeviceAutomaticWeighingConfiguration> GetChangedDeviceAutomaticWeighingConfigurations()
        {
            // A row is pending when DataHasChanged is true or it has never received a ServerId.
            // For example, a row with ServerId 12 and the flag false is left out, while a row with
            // no ServerId is included whatever its flag is.
            using (var context = _dac.Open())
                return context.Query<DeviceAutomaticWeighingConfiguration>().Where(c => (c.DataHasChanged || !c.ServerId.HasValue)).ToList<IDeviceAutomaticWeighingConfiguration>();
        }

        /// <summary>
        /// Gets the changed DeviceAutomaticWeighingConfigurations exist.
        /// </summary>
        /// <returns></returns>
        public bool GetChangedDeviceAutomaticWeighingConfigurationsExist()
        {
            // Uses the same filter as the changed list, so this check is true exactly when that
            // list would be non-empty. Any stops at the first matching row.
            using (var context = _dac.Open())
                return context.Query<DeviceAutomaticWeighingConfiguration>().Where(d => (d.DataHasChanged || !d.ServerId.HasValue)).Any() == true;
        }

        /// <summary>
        /// Gets the DeviceAutomaticWeighingConfiguration.
        /// </summary>
        /// <param name="customerLocationNumber">Customer location number of the device to get configuration for</param>
        /// <param name="serialNumber">The serial number of the device to get configuration for</param>
        /// <returns></returns>
        public IDeviceAutomaticWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            // The device must match both the serial number and its customer's location number.
            // Returns null when no configuration fits.
            using (var context = _dac.Open())
                return context.Query<DeviceAutomaticWeighingConfiguration>().Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber).FirstOrDefault();
        }

        /// <summary>
        /// Gets the DeviceAutomaticWeighingConfiguration.
        /// </summary>
        /// <param name="deviceId">The device id to get configuration for</param>
        /// <returns></returns>
        public IDeviceAutomaticWeighingConfiguration GetDeviceAutomaticWeighingConfigurationByDevice(long deviceId)
        {
            // Returns null when the device has no configuration. With several matches, only the
            // first is returned.
            using (var context = _dac.Open())
                return context.Query<DeviceAutomaticWeighingConfiguration>().Where(c => c.Device.Id == deviceId).FirstOrDefault();
        }
        
        /// <summary>
        /// Updates the DeviceAutomaticWeighingConfigurations changed flag.
        /// </summary>
        /// <param name="deviceAutomaticWeighingConfiguration">The DeviceAutomaticWeighingConfiguration.</param>
        public void UpdateDeviceAutomaticWeighingConfigurationChangedFlag(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration)
        {
            using (var context = _dac.Open())
            {
                // Only the flag is cleared. A row that still has no ServerId keeps showing up as
                // pending after this save.
                deviceAutomaticWeighingConfiguration.DataHasChanged = false;
                context.Save(deviceAutomaticWeighingConfiguration);
            }
        }

        #endregion = Public methods =
    }
}
