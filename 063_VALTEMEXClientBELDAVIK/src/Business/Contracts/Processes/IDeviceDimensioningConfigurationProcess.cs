using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for device dimensioning configuration processes
    /// </summary>
    public interface IDeviceDimensioningConfigurationProcess
    {
        /// <summary>
        /// Gets a  DeviceDimensioningConfiguration by its Features Customer Location Number and Device SerialNumber
        /// </summary>        
        /// <param name="customerLocationNumber">The customer number of the configuration to get.</param>
        /// <param name="serialNumber">The serial number of the configuration to get.</param>
        /// <returns>The database item that has the customer location number and serial number.</returns>
        IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Will initialize a deviceDimensioningconfiguration for new creation.
        /// </summary>
        /// <returns>A deviceDimensioningconfiguration class initialized with default properties.</returns>
        IDeviceDimensioningConfiguration InitializeDeviceDimensioningConfiguration();

        /// <summary>
        /// Gets a deviceDimensioningconfiguration by the device id
        /// Will return null if there is no dimensioning configuration for the given device id.
        /// </summary>
        /// <param name="deviceId">The id of the device to get a dimensioning configuration for.</param>
        /// <returns>The database deviceDimensioningConfiguration with the given deviceId.</returns>
        IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId);

        /// <summary>
        /// Add or update a deviceDimensioningconfiguration.
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">The deviceDimensioningconfiguration to save.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns></returns>
        IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration, bool loadAll = true);

        /// <summary>
        /// Add or update a device dimensioning configuration Download.
        /// </summary>
        /// <param name="deviceDimensioningConfigurationDownload">The configuration to add or update.</param>
        /// <returns></returns>
        long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload);

        /// <summary>
        /// Applies dimensioning configuration default to the current dimensioning configuration
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">device dimensioning of which to modify</param>
        /// <param name="modelDimensioningConfiguration">model dimensioning configuration from which to apply the defaults</param>
        void ApplyModelDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration, IModelDimensioningConfiguration modelDimensioningConfiguration);

        /// <summary>
        /// Determine if there are changed DeviceDimensioningConfiguration
        /// </summary>
        /// <returns>True if there are changed DeviceDimensioningConfiguration otherwise false</returns>
        bool GetChangedDeviceDimensioningConfigurationsExist();

        /// <summary>
        /// Get all changed DeviceDimensioningConfiguration
        /// </summary>
        /// <returns>A list of Changed DeviceDimensioningConfiguration entities</returns>
        IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations();

        /// <summary>
        /// Update changed flag for DeviceDimensioningConfiguration entity
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">DeviceDimensioningConfiguration entity</param>
        void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration);

        /// <summary>
        /// Loads device dimensioning configurations from the given bulk load file.
        /// </summary>
        /// <param name="path">The path of the Bulk Load file.</param>
        void BulkLoadDeviceDimensioningConfigurationsFromFile(string path);
    }
}
