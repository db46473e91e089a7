/*
 * Fetches devices from a remote device process through a proxy and keeps the results in a keyed,
 * observable cache that consumers watch through All. FilterDevices and Refresh replace the
 * contents of the service's own cache, and GetDevicesCacheByFilter fills a cache that the caller
 * supplies. The other lookups return their results directly, and GetAllDepartments and
 * GetAllSystems group the fetched devices by name on the client. Dispose releases the cache and
 * its observable view together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DynamicData;
using BELDAVIK.Devices.Dto;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.Devices.Service
{
    public class DeviceService : IDeviceService, IDisposable
    {
        protected readonly ILogger Logger;
        /// <summary>
        /// Devices are keyed by EntityId.Id, so adding a device whose id is already present
        /// replaces that entry instead of adding a second one.
        /// </summary>
        private readonly ISourceCache<IDevice, long> _devicesSource;
        private readonly CompositeDisposable _cleanup;

        private readonly IProxy<IDeviceProcess> _proxy;

        public DeviceService()
        {
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
            
            _proxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            _devicesSource = new SourceCache<IDevice, long>(device => device.EntityId.Id);

            // All is a read-only view over the source cache, and _cleanup disposes the view and
            // the source together.
            All = _devicesSource.AsObservableCache();
            _cleanup = new CompositeDisposable(All, _devicesSource);
        }

        public IObservableCache<IDevice, long> All { get; }

        /// <summary>
        /// A device with an existing id overwrites the cached entry, and subscribers to All see it
        /// as an update.
        /// </summary>
        public void AddOrUpdateDeviceToCache(IDevice device)
        {
            _devicesSource.AddOrUpdate(device);
        }

        // Filter 
        public Task FilterDevices(DeviceFilter filter)
        {
            // Any exception from the proxy is logged and swallowed here, so the returned task
            // completes normally even when the fetch fails.
            return Task.Run(() =>
                    {
                try
                {
                    // Every filter field goes to the server query, and the returned devices are
                    // then narrowed further by MatchesClientSideCriteria.
                    var filteredDevices = _proxy.Call(x => x.GetAllDevicesByFilter(filter.SerialNumber, 
                        filter.CustomerLocationNumber, filter.CustomerName, filter.ModelName,
                        filter.ModelTypeName, filter.ManufacturerName, filter.AssetNumber, filter.Building,
                        filter.Floor, filter.Room, filter.AlternateAssetID, filter.DepartmentName, filter.SystemName, filter.HasChanges, 1000))
                        .Where(filter.MatchesClientSideCriteria).ToList();
                    // The clear comes after the fetch, so a failed server call leaves the old
                    // contents in place. The clear is a separate change from the Edit that
                    // follows, so subscribers can see an empty cache before the new devices
                    // arrive.
                    _devicesSource.Clear();

                    _devicesSource.Edit(innerCache =>
                    {
                        innerCache.AddOrUpdate(filteredDevices);
                    }, exception =>
                    {
                        // Logs the failure raised while the edit is applied, then rethrows it.
                        Logger.Error("FilterDevices cache update failed", exception);
                        throw exception;
                    });
                }
                catch (Exception e)
                {
                    Logger.Error("FilterDevices failed", e);
                }
            });
        }

        public Task Refresh()
        {
            // Task.Run unwraps the Task returned by FilterDevices, so the task completes once the
            // filtering finishes. The empty DeviceFilter asks for the unfiltered device set.
            return Task.Run(() => FilterDevices(new DeviceFilter()));
        }

        public Task GetDevicesCacheByFilter(ISourceCache<IDevice, long> devicesSource, DeviceFilter filter = null)
        {
            return Task.Run(() =>
            {
                try
                {
                    // A null filter is replaced by a default DeviceFilter, so callers can omit it
                    // to load every device.
                    if (filter == null)
                    {
                        filter = new DeviceFilter();
                    }

                    var filteredDevices = _proxy.Call(x => x.GetAllDevicesByFilter(filter.SerialNumber,
                    filter.CustomerLocationNumber, filter.CustomerName, filter.ModelName,
                    filter.ModelTypeName, filter.ManufacturerName, filter.AssetNumber, filter.Building,
                    filter.Floor, filter.Room, filter.AlternateAssetID, filter.DepartmentName, filter.SystemName, filter.HasChanges, 1000))
                    .Where(filter.MatchesClientSideCriteria).ToList();

                    devicesSource.Edit(innerCache =>
                    {
                        devicesSource.Clear();

                        // Devices are added in DisplayedSerialNumber order, which differs from
                        // FilterDevices, where they are added in server order.
                        innerCache.AddOrUpdate(filteredDevices.OrderBy(d => d.DisplayedSerialNumber));
                    }, exception =>
                    {
                        Logger.Error("GetDevicesByFilter cache update failed", exception);
                        throw exception;
                    });
                }
                catch (Exception e)
                {
                    Logger.Error("GetDevicesByFilter failed", e);
                }
            });
        }

        public void Clear()
        {
            _devicesSource.Clear();
        }

        public Task<IDevice> SaveDevice(IDevice device)
        {
            return Task.Run(() => _proxy.Call(x => x.AddUpdateDevice(device, true)));
        }

        public Task<IDevice> GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            // Criteria that are not used are passed as null and HasChanges as false. The result is
            // the first matching device, or null when none matches.
            return Task.Run(() => _proxy.Call(x => x.GetAllDevicesByFilter(serialNumber, customerLocationNumber, null, null, null, null, null, null, null, null, null, null, null, false, 150000)).FirstOrDefault());
        }

        public Task<IList<IDevice>> GetDevicesByCustomer(string customerLocationNumber)
        {
            return Task.Run(() => _proxy.Call(x => x.GetAllDevicesByFilter(null, customerLocationNumber, null, null, null, null, null, null, null, null, null, null, null, false, 150000)));
        }

        public Task<IList<IDevice>> GetDevicesByDepartmentAndCustomer(string deptName, string customerLocationNumber)
        {
            return Task.Run(() => _proxy.Call(x => x.GetAllDevicesByFilter(null, customerLocationNumber, null, null, null, null, null, null, null, null, null, deptName, null, false, 150000)));
        }

        public Task<IList<IDevice>> GetDevicesBySystemAndCustomer(string systName, string customerLocationNumber)
        {
            return Task.Run(() => _proxy.Call(x => x.GetAllDevicesByFilter(null, customerLocationNumber, null, null, null, null, null, null, null, null, null, null, systName, false, 150000)));
        }

        public Task<List<DeviceDepartment>> GetAllDepartments(string customerLocationNumber)
        {
            return Task.Run(() =>
            {
                // Devices with a null or empty DepartmentName are skipped, and each name becomes
                // one DeviceDepartment. Its Id comes from the first device in the group with a
                // non-null DepartmentId. For example, two "ICU" devices with ids null and 7 give a
                // single ICU entry with Id 7. Because the query runs with AsParallel, the order of
                // the list is not fixed.
                return _proxy.Call(x => x.GetAllDevicesByFilter(null, customerLocationNumber, null, null, null, null, null, null, null, null, null, null, null, false, 150000))
                     .AsParallel()
                     .Where(x => !string.IsNullOrEmpty(x.DepartmentName))
                     .GroupBy(x => x.DepartmentName,
                         (s, devices) => new DeviceDepartment()
                         {
                             Name = s,
                             Id = devices.FirstOrDefault(y => y.DepartmentId != null)?.DepartmentId
                         })
                     .ToList();
            });
        }

        public Task<List<DeviceSystem>> GetAllSystems(string customerLocationNumber)
        {
            // Works the same way as GetAllDepartments, grouping on SystemName and taking the first
            // non-null SystemId in each group.
            return Task.Run(() => _proxy.Call(x => x.GetAllDevicesByFilter(null, customerLocationNumber, null, null, null, null, null, null, null, null, null, null, null, false, 150000))
                    .AsParallel()
                    .Where(x => !string.IsNullOrEmpty(x.SystemName))
                    .GroupBy(x => x.SystemName,
                        (s, devices) => new DeviceSystem()
                        {
                            Name = s,
                            Id = devices.FirstOrDefault(y => y.SystemId != null)?.SystemId
                        }).ToList());
        }

        public bool DeviceExists(string serialNumber, string customerLocationNumber)
        {
            // Runs synchronously and blocks the caller until the remote call returns. The proxy
            // method takes the customer number first, which is the reverse of this method's
            // parameters.
            return _proxy.Call(x => x.GetDeviceByCustomerAndSerialNumberExists(customerLocationNumber, serialNumber));
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
