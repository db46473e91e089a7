using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Devices: lookups by ids, serial numbers and customer, upload change tracking, sync downloads
	/// and bulk file loads.
	/// </summary>
	public interface IDeviceService
	{
		/// <summary>
		/// Method for fetching all devices based on a the max line count
		/// </summary>
		/// <param name="max">Number of results over which to constrict the return</param>
		/// <returns>Collection of Devices</returns>
		IEnumerable<IDevice> GetAllDevices(int max);

		/// <summary>
		/// Method for fetching all devices based on a the max line count with Filters
		/// </summary>
		/// <param name="serialNumber">Serial number of Device</param>
		/// <param name="customerLocationNumber">Customer Location Number</param>
		/// <param name="customerName">Customer Name</param>
		/// <param name="modelName">Model Name</param>
		/// <param name="modelType">Model Type</param>
		/// <param name="manufacturerName">Manufacturer Name</param>
		/// <param name="assetNumber">Asset Number</param>
		/// <param name="building">Building From Device Location</param>
		/// <param name="floor">Floor From Device Location</param>
		/// <param name="room">Room From Device Location</param>
		/// <param name="altAssetId">Alternative Asset Id</param>
		/// <param name="departmentName">Department Name</param>
		/// <param name="systemName">System Name</param>
		/// <param name="hasChanges">Device has changes (HasChanges == True) that need to Upload</param>
		/// <param name="max">Number of results over which to constrict the return</param>
		/// <returns>Collection of Filtered Devices</returns>
		IEnumerable<IDevice> GetAllDevicesByFilter(string serialNumber, string customerLocationNumber, string customerName, string modelName
														, string modelType, string manufacturerName, string assetNumber, string building
														, string floor, string room, string altAssetId, string departmentName
														, string systemName, bool hasChanges, int max);

		/// <summary>
		/// Looks up by server id; GetDevice and GetDeviceById use local ids.
		/// </summary>
		IDevice GetDeviceByServerId(long serverId);

		/// <summary>
		/// Gets a list of devices by a list of server ids
		/// </summary>
		/// <param name="serverIds">Indicates the server ids of the devices to retrieve</param>
		/// <returns>List of devices</returns>
		IList<IDevice> GetDevicesByServerIds(IEnumerable<long> serverIds);

		/// <summary>
		/// Method to check if a device is in the database by its server id
		/// </summary>
		/// <param name="serverId">Server id of the device to check in the database</param>
		/// <returns>True if exists, otherwise false</returns>
		bool GetDeviceByServerIdExists(long serverId);

		/// <summary>
		/// Lookup by local typed Identifier.
		/// </summary>
		IDevice GetDevice(Identifier<IDevice> deviceId);

		/// <summary>
		/// Lookup by local long id; GetDeviceByServerId uses the server's id instead.
		/// </summary>
		IDevice GetDeviceById(long deviceId);

		/// <summary>
		/// Filters on model type name only, so several devices can match.
		/// </summary>
		IList<IDevice> GetDevicesByModelTypeName(string modelTypeName);

		/// <summary>
		/// Gets devices filtered by model type name and serial number
		/// </summary>
		/// <param name="modelTypeName">Model type name</param>
		/// <param name="serialNumber">Serial number</param>
		/// <returns>Devices matching the filtered criteria</returns>
		IList<IDevice> GetDevicesByModelTypeNameAndSerialNumber(string modelTypeName, string serialNumber);

		/// <summary>
		/// Matches only the current serial number, unlike the Any and IncludingProposedChanges
		/// variants below.
		/// </summary>
		IDevice GetDeviceByCustomerAndSerialNumber(string customerLocationNumber,
												   string serialNumber);

		/// <summary>
		/// Method for retrieving a device using its customer location and any serial number (serial number, SAP serial number, or proposed serial number)
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <param name="serialNumber">Serial Number to use in the query</param>
		/// <returns>Device</returns>
		IDevice GetDeviceByCustomerAndAnySerialNumber(string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Method for retrieving a device using its customer location and a serial number which can be current or proposed
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <param name="serialNumber">Serial Number to use in the query</param>
		/// <returns>Device</returns>
		IDevice GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Method for determining if a device exists in the system using its customer location and serial number
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <param name="serialNumber">Serial Number to use in the query</param>
		/// <returns>Existence indicator</returns>
		bool GetDeviceByCustomerAndSerialNumberExists(string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Method for determining if a device exists in the system using its customer location and any serial number (serial number, SAP serial number, or proposed serial number)
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <param name="serialNumber">Serial Number to use in the query</param>
		/// <returns>Existence indicator</returns>
		bool GetDeviceByCustomerAndAnySerialNumberExists(string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Method for retrieving matching devices given a serial number and any serial number type (serial number, SAP serial number, or proposed serial number)
		/// </summary>
		/// <param name="serialNumber">Serial Number to use in the query</param>
		/// <returns>Collection of matching devices</returns>
		IList<IDevice> GetDevicesBySerialNumber(string serialNumber);

		/// <summary>
		/// Method for retrieving matching devices given a partial serial number and any serial number type (serial number, SAP serial number, or proposed serial number)
		/// </summary>
		/// <param name="serialNumber">Partial Serial Number to use in the query</param>
		/// <returns>Collection of matching devices</returns>
		IList<IDevice> GetDevicesByAnySerialNumber(string serialNumber);

		/// <summary>
		/// Method for retrieving matching devices given a customer location number
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <returns>Collection of matching devices</returns>
		IList<IDevice> GetDevicesByCustomerLocationNumber(string customerLocationNumber);

		/// <summary>
		/// Method for retrieving matching devices given a customer location number and a collection of model types
		/// </summary>
		/// <param name="customerLocationNumber">Customer Location Number to use in the query</param>
		/// <param name="modelTypes">Collection of model types</param>
		/// <returns>Collection of matching devices</returns>
		IList<IDevice> GetDevicesByCustomerLocationNumberAndModelTypes(string customerLocationNumber, IEnumerable<string> modelTypes);

		/// <summary>
		/// Devices whose changed flag is set and that still need upload.
		/// </summary>
		IList<IDevice> GetChangedDevices();

		/// <summary>
		/// Gets fast device list
		/// </summary>
		/// <returns>Data table filled </returns>
		DataTable GetFastDeviceList(IEnumerable<ITerritory> territories);

		/// <summary>
		/// Existence check for changed devices, without loading them.
		/// </summary>
		bool GetChangedDevicesExist();
		/// <summary>
		/// Updates the changed flag for the device passed in.
		/// </summary>
		void UpdateDeviceChangedFlag(IDevice device);
		/// <summary>
		/// Deletes the entity passed in; DeleteDeviceByServerId deletes by server id.
		/// </summary>
		void DeleteDevice(IDevice device);
		/// <summary>
		/// Deletes by server id instead of by entity.
		/// </summary>
		void DeleteDeviceByServerId(long serverId);
		/// <summary>
		/// Returns the saved device, which callers should use from then on.
		/// </summary>
		IDevice AddUpdateDevice(IDevice device);

		/// <summary>
		/// Data Download handler for Device
		/// </summary>
		/// <param name="device">Device</param>
		/// <returns>Synchronization Status: 0 - Normal, -1 = Error, +n = duplicates that were reconciled</returns>
		long AddUpdateDeviceDownload(DeviceContract device);

		/// <summary>
		/// Returns a Device object based on the Device SAP ID.
		/// </summary>
		/// <param name="sapId">SAPObjectId of Device</param>
		/// <returns>IDevice</returns>
		IDevice GetDeviceBySAPObjectId(string sapId);

		/// <summary>
		/// Returns devices proposed for the customer, as opposed to those already confirmed.
		/// </summary>
		IList<IDevice> GetProposedDevicesByCustomerLocationNumber(string customerLocationNumber);

		/// <summary>
		/// Loads straight from a file path, with no sequence number or territories.
		/// </summary>
		void BulkLoadDevicesFromFile(string path);

		/// <summary>
		/// The SAP object id, customer and serial number are checked against the given local
		/// device.
		/// </summary>
		bool CompareCSADeviceToDSMDevice(IDevice device, string SAPIObjectID, string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Matches on the proposed customer number rather than the current one.
		/// </summary>
		IDevice GetDeviceByProposedCustomerNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

		/// <summary>
		/// Gets devices based on the collection of DSM device IDs
		/// </summary>
		IList<IDevice> GetDevicesByIds(IList<long> deviceIds);

		/// <summary>
		/// Gets a list of customer location numbers for a given list of device server ids
		/// </summary>
		/// <param name="deviceServerIds">Indicates all of the device server ids to use in the query</param>
		/// <returns>List of customer location numbers associated with the device server ids</returns>
		IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(IList<long> deviceServerIds);
	}
}
