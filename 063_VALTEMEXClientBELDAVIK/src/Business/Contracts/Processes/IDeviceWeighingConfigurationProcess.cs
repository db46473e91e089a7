using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for device weighing configuration processes
    /// </summary>
    public interface IDeviceWeighingConfigurationProcess
    {
        /// <summary>
        /// Will initialize a deviceweighingconfiguration for new creation.
        /// </summary>
        /// <returns>A deviceweighingconfiguration class initialized with default properties.</returns>
        IDeviceWeighingConfiguration InitializeDeviceWeighingConfiguration();

        /// <summary>
        /// Gets a  DeviceWeighingConfiguration by its Features Customer Location Number and Device SerialNumber
        /// </summary>
        /// <param name="customerLocationNumber">The customer number of the configuration to get.</param>
        /// <param name="serialNumber">The serial number of the configuration to get.</param>
        /// <returns>The database item that has the customer location number and serial number.</returns>
        IDeviceWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);


        /// <summary>
        /// Gets a deviceweighingconfiguration by the device id
        /// Will return null if there is no weighing configuration for the given device id.
        /// </summary>
        /// <param name="deviceId">The id of the device to get a weighing configuration for.</param>
        /// <returns>The database deviceWeighingConfiguration with the given deviceId.</returns>
        IDeviceWeighingConfiguration GetDeviceWeighingConfigurationByDevice(Identifier<IDevice> deviceId);

        /// <summary>
        /// Add or update a deviceweighingconfiguration.
        /// </summary>
        /// <param name="deviceWeighingConfiguration">The deviceweighingconfiguration to save.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns></returns>
        IDeviceWeighingConfiguration AddUpdateDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration, bool loadAll = true);

        /// <summary>
        /// Add or update a device weighing configuration Download.
        /// </summary>
        /// <param name="deviceWeighingConfigurationDownload">The configuration to add or update.</param>
        /// <returns></returns>
        long AddUpdateDeviceWeighingConfigurationDownload(DeviceWeighingConfigurationContract deviceWeighingConfigurationDownload);


        /// <summary>
        /// Applies weighing configuration default to the current weighing configuration
        /// </summary>
        /// <param name="deviceWeighingConfiguration">device weighing configuration of which to modify</param>
        /// <param name="modelWeighingConfiguration">model weighing configuration from which to apply the defaults</param>
        void ApplyModelWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration, IModelWeighingConfiguration modelWeighingConfiguration);

        /// <summary>
        /// Determine if there are changed DeviceWeighingConfigurations
        /// </summary>
        /// <returns>True if there are changed DeviceWeighingConfigurations otherwise false</returns>
        bool GetChangedDeviceWeighingConfigurationsExist();

        /// <summary>
        /// Get all changed DeviceWeighingConfigurations
        /// </summary>
        /// <returns>A list of Changed DeviceWeighingConfigurations entities</returns>
        IList<IDeviceWeighingConfiguration> GetChangedDeviceWeighingConfigurations();

        /// <summary>
        /// Update changed flag for device weighing configuration entity
        /// </summary>
        /// <param name="deviceWeighingConfiguration">DeviceWeighingConfiguration entity</param>
        void UpdateDeviceWeighingConfigurationChangedFlag(IDeviceWeighingConfiguration deviceWeighingConfiguration);

        /// <summary>
        /// Loads device weighing configurations from the given bulk load file.
        /// </summary>
        /// <param name="path">The path of the Bulk Load file.</param>
        void BulkLoadDeviceWeighingConfigurationsFromFile(string path);
    }
}
