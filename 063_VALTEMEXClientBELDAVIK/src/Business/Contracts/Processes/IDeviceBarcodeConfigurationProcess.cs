using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for DeviceBarcodeConfiguration processes
    /// </summary>
    public interface IDeviceBarcodeConfigurationProcess
    {
        /// <summary>
        /// Will initialize a deviceBarcodeconfiguration for new creation.
        /// </summary>
        /// <returns>A deviceBarcodeconfiguration class initialized with default properties.</returns>
        IDeviceBarcodeConfiguration InitializeDeviceBarcodeConfiguration();

        /// <summary>
        /// Gets all the device barcode configurations from the database.
        /// </summary>
        /// <returns>A list of all device barcode configurations.</returns>
        IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations();

        /// <summary>
        /// Gets a  DeviceBarcodeConfiguration by its Features Customer Location Number and Device Serial Number
        /// </summary>
        /// <param name="customerLocationNumber">The customer number of the configuration to get.</param>
        /// <param name="serialNumber">The serial number of the configuration to get.</param>
        /// <returns>
        /// The database item that has the FeaturesCustomer LocationNumber and the DeviceSerialNumber.
        /// </returns>
        IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets a deviceBarcodeconfiguration by its id
        /// Will return null if the id is null.
        /// </summary>
        /// <param name="id">The id of the DeviceBarcodeConfiguration to get.</param>
        /// <returns>The database DeviceBarcodeConfiguration with the given id.</returns>
        IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id);

        /// <summary>
        /// Gets a deviceBarcodeconfiguration by the device id
        /// Will return null if there is no barcode configuration for the given device id.
        /// </summary>
        /// <param name="deviceId">The id of the device to get a barcode configuration for.</param>
        /// <returns>The database deviceBarcodeConfiguration with the given deviceId.</returns>
        IDeviceBarcodeConfiguration GetDeviceBarcodeConfigurationByDevice(long deviceId);

        /// <summary>
        /// Add or update a device barcode configuration Download.
        /// </summary>
        /// <param name="configuration">The configuration to add or update.</param>
        /// <returns></returns>
        long AddUpdateDeviceBarcodeConfigurationDownload(DeviceBarcodeConfigurationContract configuration);

        /// <summary>
        /// Determine if there are changed DeviceBarcodeConfiguration
        /// </summary>
        /// <returns>True if there are changed DeviceBarcodeConfiguration otherwise false</returns>
        bool GetChangedDeviceBarcodeConfigurationsExist();

        /// <summary>
        /// Get all changed DeviceBarcodeConfiguration
        /// </summary>
        /// <returns>A list of Changed DeviceBarcodeConfiguration entities</returns>
        IList<IDeviceBarcodeConfiguration> GetChangedDeviceBarcodeConfigurations();

        /// <summary>
        /// Update changed flag for DeviceBarcodeConfiguration entity
        /// </summary>
        /// <param name="deviceBarcodeConfiguration">DeviceBarcodeConfiguration entity</param>
        void UpdateDeviceBarcodeConfigurationChangedFlag(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);

        /// <summary>
        /// Loads device barcode configurations from the given bulk load file.
        /// </summary>
        /// <param name="path">The path of the Bulk Load file.</param>
        void BulkLoadDeviceBarcodeConfigurationsFromFile(string path);

        /// <summary>
        /// Add or update a deviceBarcodeconfiguration.
        /// </summary>
        /// <param name="deviceBarcodeConfiguration">The deviceBarcodeconfiguration to save.</param>
        /// <returns></returns>
        IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);
    }
}
