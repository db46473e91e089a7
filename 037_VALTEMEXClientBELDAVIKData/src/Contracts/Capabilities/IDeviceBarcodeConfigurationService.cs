using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Barcode configuration per device, with changed flags for upload and bulk file loads.
	/// </summary>
	public interface IDeviceBarcodeConfigurationService
	{
		/// <summary>
		/// Unlike the other device configuration services, this one can list every configuration.
		/// </summary>
		IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations();

		/// <summary>
		/// Lookup by local Identifier, alongside the device-id and customer/serial lookups.
		/// </summary>
		IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id);

		/// <summary>
		/// Finds the configuration through the owning device's customer location and serial number.
		/// </summary>
		IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(
			string customerLocationNumber,
			string serialNumber
		);

		/// <summary>
		/// Takes the raw long device id.
		/// </summary>
		IDeviceBarcodeConfiguration
			GetDeviceBarcodeConfigurationByDevice(long deviceId);

		/// <summary>
		/// Download handler; returns a long status instead of the entity.
		/// </summary>
		long AddUpdateDeviceBarcodeConfigurationDownload(DeviceBarcodeConfigurationContract configuration);

		/// <summary>
		/// Determines if there are any changed device configuration
		/// </summary>
		bool GetChangedDeviceBarcodeConfigurationsExist();

		/// <summary>
		/// Returns changed list of device configuration
		/// </summary>
		IList< IDeviceBarcodeConfiguration >
			GetChangedDeviceBarcodeConfigurations();

		/// <summary>
		/// Resets changed flag for a configuration
		/// </summary>
		/// <param name="deviceBarcodeConfiguration">Configuration</param>
		void UpdateDeviceBarcodeConfigurationChangedFlag(
			IDeviceBarcodeConfiguration deviceBarcodeConfiguration);

		/// <summary>
		/// Loads straight from a file path, with no sequence number or territories.
		/// </summary>
		void BulkLoadDeviceBarcodeConfigurationsFromFile(string path);

		/// <summary>
		/// Saves a new or updated DeviceBarcodeConfiguration to the database
		/// </summary>
		/// <param name="deviceBarcodeConfiguration">DeviceBarcodeConfiguration</param>
		/// <returns>Saved entity</returns>
		IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);

		/// <summary>
		/// Removes an existing DeviceBarcodeConfiguration from the database
		/// </summary>
		/// <param name="deviceBarcodeConfiguration">DeviceBarcodeConfiguration</param>
		void DeleteDeviceBarcodeConfiguration(IDeviceBarcodeConfiguration deviceBarcodeConfiguration);
	}
}
