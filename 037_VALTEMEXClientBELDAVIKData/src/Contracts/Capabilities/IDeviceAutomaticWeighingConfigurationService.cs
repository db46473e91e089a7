/*
 * Declares the contract for per-device automatic weighing configurations: lookup by device id or
 * by customer location number plus serial number, saving an entity or a download contract,
 * changed-record tracking, bulk loading from a file and deletion. Changed configurations are
 * listed by one call and their flag is reset per configuration by another.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IDeviceAutomaticWeighingConfigurationService
    {
		/// <summary>
		/// Lookup takes the raw long device id, not a typed identifier.
		/// </summary>
		IDeviceAutomaticWeighingConfiguration GetDeviceAutomaticWeighingConfigurationByDevice(
					long deviceId);

		IDeviceAutomaticWeighingConfiguration
			AddUpdateDeviceAutomaticWeighingConfiguration(
					IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration);

		/// <summary>
		/// Both keys are plain strings, given customer location number first.
		/// </summary>
		IDeviceAutomaticWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(
					string customerLocationNumber,
					string serialNumber
			);

		/// <summary>
		/// Takes a download contract and returns a long rather than the saved entity.
		/// </summary>
		long AddUpdateDeviceAutomaticWeighingConfigurationDownload(DeviceAutomaticWeighingConfigurationContract
				deviceAutomaticWeighingConfigurationDownload);

		/// <summary>
		/// Determines if there are any changed device configuration
		/// </summary>
		bool GetChangedDeviceAutomaticWeighingConfigurationsExist();

		/// <summary>
		/// Returns changed list of device configuration
		/// </summary>
		IList< IDeviceAutomaticWeighingConfiguration >
					GetChangedDeviceAutomaticWeighingConfigurations();

		/// <summary>
		/// Resets changed flag for a configuration
		/// </summary>
		/// <param name="deviceAutomaticWeighingConfiguration">Configuration</param>
		void UpdateDeviceAutomaticWeighingConfigurationChangedFlag(
					IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration);

		/// <summary>
		/// The file is given as a string path.
		/// </summary>
		void BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(string path);

		void DeleteDeviceAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration);
	}
}
