namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;
    using System;
    using System.Data;

    /// <summary>
    /// Interface for device processes
    /// </summary>
    public interface IDeviceProcess
    {
        /// <summary>
        /// Will initialize a device for new creation.
        /// </summary>
        /// <returns>A device class initialized with default properties.</returns>
        IDevice InitializeDevice();

        /// <summary>
        /// Gets a device by its deviceId.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The database item with the given device id.</returns>
        IDevice GetDevice(Identifier<IDevice> deviceId);

        /// <summary>
        /// Gets a device by its serverId.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <returns>The database item with the given serverId.</returns>
        IDevice GetDeviceByServerId(long serverId);

        /// <summary>
        /// Gets wether a device exisits by its serverId or not.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <returns>True if a device exists with the given server id</returns>
        bool GetDeviceByServerIdExists(long serverId);

        /// <summary>
        /// Gets all the devices.
        /// </summary>
        /// <returns>The list of all devices</returns>
        IList<IDevice> GetAllDevices(int max = 150000);

        /// <summary>
        /// Gets all the devices by the following filters
        /// </summary>
        /// <param name="serialNumber">The Serial Number to filter by</param>
        /// <param name="customerLocationNumber">The Customer Location Number to filter by</param>
        /// <param name="customerName">The Customer Name to filter by</param>
        /// <param name="modelName">The Model to filter by</param>
        /// <param name="manufacturerName">The Manufacturer to filter by</param>
        /// <param name="assetNumber">The Asset Number to filter by</param>
        /// <param name="building">The Building to filter by</param>
        /// <param name="floor">The Floor to filter by</param>
        /// <param name="room">The Room to filter by</param>
        /// <param name="altAssetId">The AltAssetId to filter by</param>
        /// <param name="modelType">The ModelTypeName to filter by</param>
        /// <param name="hasChanges">If true, only changed devices will be returned</param>
        /// <param name="threeLetterLanguageCode">The desired language to get the device's model and manufacturer names in</param>
        /// <returns>The list of all devices filtered by these parameters</returns>
        IList<IDevice> GetAllDevicesByFilter(string serialNumber = null, string customerLocationNumber = null, string customerName = null, string modelName = null, string modelType = null, string manufacturerName = null, string assetNumber = null, string building = null, string floor = null, string room = null, string altAssetId = null, string departmentName = null, string systemName = null, bool hasChanges = false, int max = 150000, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets all the devices by the Model Type Name
        /// </summary>
        /// <param name="modelTypeName">The Model Type Name to filter by</param>
        /// <returns>The list of all devices filtered by the model type</returns>
        IList<IDevice> GetDevicesByModelTypeName(string modelTypeName);


        /// <summary>
        /// Gets all the devices that have the given model type name and serial number
        /// </summary>
        /// <param name="modelTypeName">The Model Type Name to filter by</param>
        /// <param name="serialNumber">The Serial Number to filter by</param>
        /// <returns>The list of all devices filtered by the Model Type Name and Serial Number</returns>
        IList<IDevice> GetDevicesByModelTypeNameAndSerialNumber(string modelTypeName, string serialNumber);

        /// <summary>
        /// Gets a device by customer and serialnumber.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The device with the given serial number and customer id.</returns>
        IDevice GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets a device by customer and any serialnumber (serialnumber is the unit serial number if available, and otherwise the main serial number)
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The device with the given serial number and customer id.</returns>
        IDevice GetDeviceByCustomerAndAnySerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Determines whether a device by customer and serialnumber exists or not.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool GetDeviceByCustomerAndSerialNumberExists(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Determines whether a device by customer and any serialnumber (serialnumber is the unit serial number if available, and otherwise the main serial number) exists or not.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool GetDeviceByCustomerAndAnySerialNumberExists(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets a device by customer and serialnumber taking into account uncommited (proposed) changes.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The device with the given serial number and customer id.</returns>
        IDevice GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets a device by the SAP object id
        /// </summary>
        /// <param name="sapId">The SAP object id.</param>
        /// <returns>The database item with the given sapId.</returns>
        IDevice GetDeviceBySAPObjectId(string sapId);

        /// <summary>
        /// Gets all devices with the given serial number
        /// </summary>
        /// <param name="serialNumber">The serial number to filter on.</param>
        /// <returns>A list of devices.</returns>
        IList<IDevice> GetDevicesBySerialNumber(string serialNumber);

        /// <summary>
        /// Gets all devices with the given serial number or unitserial number
        /// </summary>
        /// <param name="serialNumber">The serial number to filter on.</param>
        /// <returns>A list of devices.</returns>
        IList<IDevice> GetDevicesByAnySerialNumber(string serialNumber);

        /// <summary>
        /// Gets all devices for the given location number
        /// </summary>
        /// <param name="customerLocationNumber">The location number to filter on.</param>
        /// <returns>A list of devices.</returns>
        IList<IDevice> GetDevicesByCustomerLocationNumber(string customerLocationNumber);

        /// <summary>
        /// Gets all devices for the given location number and any of the given model types
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number to filter on.</param>
        /// <param name="modelTypes">The model types.</param>
        /// <returns>A list of devices.</returns>
        IList<IDevice> GetDevicesByCustomerLocationNumberAndModelTypes(string customerLocationNumber, IEnumerable<string> modelTypes);

        /// <summary>
        /// Gets all proposed devices for the given location number
        /// </summary>
        /// <param name="customerLocationNumber">The location number to filter on.</param>
        /// <returns>A list of devices.</returns>
        IList<IDevice> GetProposedDevicesByCustomerLocationNumber(string customerLocationNumber);

        /// <summary>
        /// Gets all devices marked with HasChange = "1"
        /// </summary>
        /// <returns>The list of all devices</returns>
        IList<IDevice> GetChangedDevices();

        /// <summary>
        /// Returns the info of all devices to be used in the change customer list
        /// </summary>
        /// <param name="territories"></param>
        /// <returns></returns>
        DataTable GetFastDeviceList(IEnumerable<ITerritory> territories = null);

        /// <summary>
        /// Updates the changed flag on a device
        /// </summary>
        /// <param name="device">The device to update.</param>
        void UpdateDeviceChangedFlag(IDevice device);

        /// <summary>
        /// Remove a device
        /// </summary>
        /// <param name="device">The device object</param>
        void DeleteDevice(IDevice device);

        /// <summary>
        /// Removes the device with the given server ID.
        /// </summary>
        /// <param name="serverId">The server ID of the device to remove.</param>
        void DeleteDeviceByServerId(long serverId);

        /// <summary>
        /// Determines whether or not changed devices exist in the client's database.
        /// </summary>
        /// <returns>True or false.</returns>
        bool ChangedDevicesExist();

        /// <summary>
        /// Adds or Updates a device.
        /// </summary>
        /// <param name="device">The device to add or update.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns>
        /// The given device.
        /// </returns>
        IDevice AddUpdateDevice(IDevice device, bool loadAll = true);

        /// <summary>
        /// Add or update a device download.
        /// </summary>
        /// <param name="device">The device to add or update.</param>
        /// <returns></returns>
        long AddUpdateDeviceDownload(DeviceContract device);

        /// <summary>
        /// Loads devices from the given bulk load file.
        /// </summary>
        /// <param name="path">The path of the Bulk Load file.</param>
        void BulkLoadDevicesFromFile(string path);

        /// <summary>
        /// Compares the CSA device to the DSM device to determine if there are changes
        /// 
        /// Actions of 'True' = Changes between CSA and the DSM
        /// Action of 'False' = No changes between the CSA and the DSM
        /// </summary>
        /// <param name="device">The device</param>
        /// <param name="customerLocationNumber">The device's associated customer location number</param>
        /// <param name="serialNumber">The device's serial number</param>
        /// <param name="SAPIObjectID">The device's SAP object id</param>
        /// <returns>True or False, depending on changes in CSA and DSM</returns>
        bool CompareCSADeviceToDSMDevice(IDevice device, string SAPIObjectID, string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets a device by proposed customer and serialnumber.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The device with the given serial number and customer id.</returns>
        IDevice GetDeviceByProposedCustomerNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Gets devices that have the given device ids
        /// </summary>
        /// <param name="deviceIds">The device ids</param>
        /// <returns>The devices that have the given device ids</returns>
        IList<IDevice> GetDevicesByIds(IList<long> deviceIds);

        /// <summary>
        /// Gets the customer location numbers for devices.
        /// </summary>
        /// <param name="deviceServerIds">The device server ids.</param>
        /// <returns>A list of tuples with the device server id and customer location number.</returns>
        IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(IList<long> deviceServerIds);

        /// <summary>
        /// Gets the devices whose server ids are in the given list.
        /// </summary>
        /// <param name="serverIds">The server ids.</param>
        /// <returns>The devices found; server ids without a local device are left out.</returns>
        IList<IDevice> GetDevicesByServerIds(IEnumerable<long> serverIds);

        /// <summary>
        /// Tells whether the local database record of a device differs from the device as the CSA
        /// assignment describes it. The record is found by the SAP object id, else by customer
        /// location number and serial number (including proposed changes).
        /// </summary>
        /// <param name="csaDevice">The device built from the assignment.</param>
        /// <param name="sapIObjectId">The SAP object id of the device.</param>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>True when a local record exists and differs; false otherwise.</returns>
        bool CompareCSADeviceToBELDAVIKDevice(IDevice csaDevice, string sapIObjectId, string customerLocationNumber, string serialNumber);
    }
}
