/*
 * Barcode configurations for devices are read all at once, by typed identifier, by customer
 * location number plus serial number, or by a long device id. They are written from a download
 * contract or from an entity, and changed ones can be listed, tested for existence and have their
 * flag updated. A bulk path loads them from a file path.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDeviceBarcodeConfigurationService
    {
        IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations();

        IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id);

        /// <summary>
        /// Addressed by two strings, so swapping location number and serial number still compiles.
        /// </summary>
        IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        IDeviceBarcodeConfiguration GetDeviceBarcodeConfigurationByDevice(long deviceId);

        /// <summary>
        /// Takes a DeviceBarcodeConfigurationContract and returns a long, while the entity
        /// add-or-update below returns the entity.
        /// </summary>
        long AddUpdateDeviceBarcodeConfigurationDownload(DeviceBarcodeConfigurationContract configuration);

        bool GetChangedDeviceBarcodeConfigurationsExist();

        IList<IDeviceBarcodeConfiguration> GetChangedDeviceBarcodeConfigurations();

        /// <summary>
        /// Takes the whole configuration entity rather than an id.
        /// </summary>
        void UpdateDeviceBarcodeConfigurationChangedFlag(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);

        void BulkLoadDeviceBarcodeConfigurationsFromFile(string path);

        IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);

        void DeleteDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);
    }
}
