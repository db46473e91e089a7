/*
 * Weighing configurations are looked up by customer location number plus serial number or by typed
 * device identifier. They are written from an entity or a download contract and deleted by entity.
 * Changed ones can be tested, listed and have their flag updated, and bulk loading takes a file
 * path.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDeviceWeighingConfigurationService
    {
        IDeviceWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Requires Identifier&lt;IDevice&gt;, unlike the dimensioning lookup, which takes a raw
        /// long.
        /// </summary>
        IDeviceWeighingConfiguration GetDeviceWeighingConfigurationByDevice(Identifier<IDevice> deviceId);

        IDeviceWeighingConfiguration AddUpdateDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration);

        /// <summary>
        /// Returns a long, unlike the entity add-or-update, which returns the entity.
        /// </summary>
        long AddUpdateDeviceWeighingConfigurationDownload(DeviceWeighingConfigurationContract deviceWeighingConfigurationDownload);

        void DeleteDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration);

        bool GetChangedDeviceWeighingConfigurationsExist();

        IList<IDeviceWeighingConfiguration> GetChangedDeviceWeighingConfigurations();

        void UpdateDeviceWeighingConfigurationChangedFlag(IDeviceWeighingConfiguration deviceWeighingConfiguration);

        void BulkLoadDeviceWeighingConfigurationsFromFile(string path);
    }
}
