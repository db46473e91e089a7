using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Weighing configuration per device, with changed flags for upload and bulk file loads.
	/// </summary>
	public interface IDeviceWeighingConfigurationService
	{
		/// <summary>
		/// Finds the configuration through the owning device's customer location and serial number.
		/// </summary>
		IDeviceWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(
			string customerLocationNumber,
			string serialNumber
		);

		/// <summary>
		/// Takes a typed Identifier&lt;IDevice&gt;, unlike the sibling services, which take a long
		/// device id.
		/// </summary>
		IDeviceWeighingConfiguration GetDeviceWeighingConfigurationByDevice(
			Identifier<IDevice> deviceId);


		/// <summary>
		/// Returns the saved entity, which callers should use from then on.
		/// </summary>
		IDeviceWeighingConfiguration AddUpdateDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration);

		/// <summary>
		/// Download handler; returns a long status instead of the entity.
		/// </summary>
		long AddUpdateDeviceWeighingConfigurationDownload(DeviceWeighingConfigurationContract deviceWeighingConfigurationDownload);

		/// <summary>
		/// Deletes the entity passed in, not a configuration looked up by id.
		/// </summary>
		void DeleteDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration);

		/// <summary>
		/// Determines if there are any changed device configuration
		/// </summary>
		bool GetChangedDeviceWeighingConfigurationsExist();

		/// <summary>
		/// Returns changed list of device configuration
		/// </summary>
		IList< IDeviceWeighingConfiguration > GetChangedDeviceWeighingConfigurations();

		/// <summary>
		/// Resets changed flag for a configuration
		/// </summary>
		/// <param name="deviceWeighingConfiguration">Configuration</param>
		void UpdateDeviceWeighingConfigurationChangedFlag(
			IDeviceWeighingConfiguration deviceWeighingConfiguration);

		/// <summary>
		/// Loads straight from a file path, with no sequence number or territories.
		/// </summary>
		void BulkLoadDeviceWeighingConfigurationsFromFile(string path);
	}
}
