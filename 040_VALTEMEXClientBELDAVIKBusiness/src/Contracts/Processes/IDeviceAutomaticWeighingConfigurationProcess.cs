/*
 * Declares the operations on device automatic weighing configurations. Records are added or
 * updated either from an entity or from a download contract, built fresh, bulk-loaded from a file
 * path, or found by device id or by customer location number and serial number. A model
 * configuration can be applied onto a device configuration, and changed records can be listed or
 * just tested for.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Business process contract of DeviceAutomaticWeighingConfigurationProcess.
    /// </summary>
    public interface IDeviceAutomaticWeighingConfigurationProcess
    {
        /// <summary>
        /// When a caller omits loadAll, it takes the value true.
        /// </summary>
        IDeviceAutomaticWeighingConfiguration AddUpdateDeviceAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration, bool loadAll = true);
        /// <summary>
        /// Takes the download contract type rather than the entity, and returns a long instead of
        /// the configuration.
        /// </summary>
        long AddUpdateDeviceAutomaticWeighingConfigurationDownload(DeviceAutomaticWeighingConfigurationContract deviceAutomaticWeighingConfigurationDownload);
        void ApplyModelAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration, IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration);
        void BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(string path);
        IList<IDeviceAutomaticWeighingConfiguration> GetChangedDeviceAutomaticWeighingConfigurations();
        /// <summary>
        /// Answers with a bool only, unlike the list form above, so a caller can test for changes
        /// without fetching them.
        /// </summary>
        bool GetChangedDeviceAutomaticWeighingConfigurationsExist();
        IDeviceAutomaticWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);
        IDeviceAutomaticWeighingConfiguration GetDeviceAutomaticWeighingConfigurationByDevice(long deviceId);
        IDeviceAutomaticWeighingConfiguration InitializeDeviceAutomaticWeighingConfiguration();
        /// <summary>
        /// Takes the whole configuration entity, not a device id.
        /// </summary>
        void UpdateDeviceAutomaticWeighingConfigurationChangedFlag(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration);
    }
}
