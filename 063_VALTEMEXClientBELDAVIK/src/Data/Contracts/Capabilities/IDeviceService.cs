/*
 * Declares device storage. Devices are read by many keys: typed identifier, raw long id, server
 * id, SAP object id, serial number, customer location number, model type, or a wide filter.
 * Several lookups come in plain, "Any" serial number and proposed-change variants, and some have
 * bool "Exists" partners. Writes take an entity or a DeviceContract download, and bulk loading
 * reads from a file path. Changed devices can be listed, tested and have their flag updated.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDeviceService
    {
        /// <summary>
        /// The int max is not range-limited by its type.
        /// </summary>
        IEnumerable<IDevice> GetAllDevices(int max);

        /// <summary>
        /// Fifteen consecutive string parameters precede hasChanges and max, so a positional swap
        /// compiles silently; named arguments keep calls readable.
        /// </summary>
        IEnumerable<IDevice> GetAllDevicesByFilter(string serialNumber, string customerLocationNumber, string customerName, string modelName, string modelType, string manufacturerName, string description, string assetNumber, string building, string floor, string room, string altAssetId, string departmentName, string systemName, string salesOrg, bool hasChanges, int max);

        /// <summary>
        /// Both this and GetDeviceById take a long, so passing the wrong kind of id still compiles.
        /// </summary>
        IDevice GetDeviceByServerId(long serverId);

        bool GetDeviceByServerIdExists(long serverId);

        IDevice GetDevice(Identifier<IDevice> deviceId);

        IDevice GetDeviceById(long deviceId);

        IList<IDevice> GetDevicesByModelTypeName(string modelTypeName);

        IList<IDevice> GetDevicesByModelTypeNameAndSerialNumber(string modelTypeName, string serialNumber);

        IDevice GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber);
        /// <summary>
        /// Variant of the lookup above with the same parameters; only the method name tells them
        /// apart.
        /// </summary>
        IDevice GetDeviceByCustomerAndAnySerialNumber(string customerLocationNumber, string serialNumber);

        IDevice GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(string customerLocationNumber, string serialNumber);

        bool GetDeviceByCustomerAndSerialNumberExists(string customerLocationNumber, string serialNumber);

        bool GetDeviceByCustomerAndAnySerialNumberExists(string customerLocationNumber, string serialNumber);

        IList<IDevice> GetDevicesBySerialNumber(string serialNumber);
        IList<IDevice> GetDevicesByAnySerialNumber(string serialNumber);

        IList<IDevice> GetDevicesByCustomerLocationNumber(string customerLocationNumber);

        IList<IDevice> GetDevicesByCustomerLocationNumberAndModelTypes(string customerLocationNumber, IEnumerable<string> modelTypes);

        IList<IDevice> GetChangedDevices();

        /// <summary>
        /// Takes territories and returns an untyped DataTable, so column names and order are set by
        /// the implementation.
        /// </summary>
        DataTable GetFastDeviceList(IEnumerable<ITerritory> territories);

        bool GetChangedDevicesExist();

        void UpdateDeviceChangedFlag(IDevice device);

        void DeleteDevice(IDevice device);

        void DeleteDeviceByServerId(long serverId);

        IDevice AddUpdateDevice(IDevice device);

        /// <summary>
        /// Returns a long, whereas AddUpdateDevice returns the entity.
        /// </summary>
        long AddUpdateDeviceDownload(DeviceContract device);

        IDevice GetDeviceBySAPObjectId(string sapId);

        IList<IDevice> GetProposedDevicesByCustomerLocationNumber(string customerLocationNumber);

        void BulkLoadDevicesFromFile(string path);

        /// <summary>
        /// Compares a device against an SAP object id, customer location number and serial number,
        /// and reports a bool.
        /// </summary>
        bool CompareCSADeviceToDSMDevice(IDevice device, string SAPIObjectID, string customerLocationNumber, string serialNumber);

        IDevice GetDeviceByProposedCustomerNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        IList<IDevice> GetDevicesByIds(IList<long> deviceIds);

        /// <summary>
        /// Takes device server ids and returns unnamed (long, string) pairs whose meaning rests on
        /// position.
        /// </summary>
        IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(IList<long> deviceServerIds);
    }
}
