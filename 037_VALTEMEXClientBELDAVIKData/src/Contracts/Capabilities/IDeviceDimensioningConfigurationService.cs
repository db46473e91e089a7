/*
 * Declares the contract for per-device dimensioning configurations: lookup by device id or by
 * customer location number plus serial number, saving an entity or a download contract,
 * changed-record tracking, bulk loading from a file and deletion. Changed configurations are read
 * by one call and their flag is reset per configuration by another.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IDeviceDimensioningConfigurationService
	{
		/// <summary>
		/// Lookup takes the raw long device id, not a typed identifier.
		/// </summary>
		IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId);

		IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(
			IDeviceDimensioningConfiguration deviceDimensioningConfiguration);

		IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(
			string customerLocationNumber,
			string serialNumber
		);

		/// <summary>
		/// Takes a download contract and returns a long rather than the saved entity.
		/// </summary>
		long AddUpdateDeviceDimensioningConfigurationDownload(
			DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload);

		/// <summary>
		/// Determines if there are any changed device configuration
		/// </summary>
		bool GetChangedDeviceDimensioningConfigurationsExist();

		/// <summary>
		/// Returns changed list of device configuration
		/// </summary>
		IList<IDeviceDimensioningConfiguration>
			GetChangedDeviceDimensioningConfigurations();

		/// <summary>
		/// Resets changed flag for a configuration
		/// </summary>
		/// <param name="deviceDimensioningConfiguration">Configuration</param>
		void UpdateDeviceDimensioningConfigurationChangedFlag(
			IDeviceDimensioningConfiguration deviceDimensioningConfiguration);

		/// <summary>
		/// The file is given as a string path.
		/// </summary>
		void BulkLoadDeviceDimensioningConfigurationsFromFile(string path);

		/// <summary>
		/// Deletion takes the configuration entity itself, not an id.
		/// </summary>
		void DeleteDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration);
	}
}
