/*
 * Defines a disposable device service built on DynamicData, with devices held in an observable
 * cache keyed by long. Lookups by customer location number, department or system return tasks,
 * while cache edits and the existence check run synchronously.
 */
namespace BELDAVIK.Devices.Service
{
    using BELDAVIK.Devices.Dto;
    using DynamicData;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IDeviceService : IDisposable
    {
        IObservableCache<IDevice, long> All { get; }

        Task Refresh();

        /// <summary>
        /// Fills a source cache the caller supplies instead of returning a list, so the caller's
        /// own DynamicData pipeline sees the matching devices.
        /// </summary>
        Task GetDevicesCacheByFilter(ISourceCache<IDevice, long> devicesSource, DeviceFilter filter);

        Task<IList<IDevice>> GetDevicesByCustomer(string customerLocationNumber);

        Task<IDevice> GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber);

        Task<IList<IDevice>> GetDevicesByDepartmentAndCustomer(string deptId, string customerLocationNumber);

        Task<IList<IDevice>> GetDevicesBySystemAndCustomer(string systId, string customerLocationNumber);

        Task<List<DeviceSystem>> GetAllSystems(string customerLocationNumber);

        Task<List<DeviceDepartment>> GetAllDepartments(string customerLocationNumber);

        void AddOrUpdateDeviceToCache(IDevice device);

        void Clear();

        Task FilterDevices(DeviceFilter filter);

        Task<IDevice> SaveDevice(IDevice device);

        /// <summary>
        /// The serial number comes first and the customer location number second here, the reverse
        /// of GetDeviceByCustomerAndSerialNumber.
        /// </summary>
        bool DeviceExists(string serialNumber, string customerLocationNumber);
    }
}
