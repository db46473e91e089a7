/*
 * Dimensioning configurations are looked up by a long device id or by customer location number
 * plus serial number. Writes come from an entity or a download contract, and changed ones can be
 * tested, listed and have their flag updated. Deletion takes the entity, and bulk loading takes a
 * file path.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDeviceDimensioningConfigurationService
    {
        /// <summary>
        /// Takes a raw long device id, whereas the weighing counterpart takes
        /// Identifier&lt;IDevice&gt;.
        /// </summary>
        IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId);

        IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration);

        IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Returns a long, unlike the entity add-or-update above, which returns the entity.
        /// </summary>
        long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload);

        bool GetChangedDeviceDimensioningConfigurationsExist();

        IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations();

        void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration);

        void BulkLoadDeviceDimensioningConfigurationsFromFile(string path);

        void DeleteDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration);
    }
}
