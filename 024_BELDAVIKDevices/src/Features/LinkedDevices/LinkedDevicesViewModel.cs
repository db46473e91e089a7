/*
 * Builds the data for a dialog listing devices that share the given device's department or system
 * at the same customer location. The first two constructors take a device or raw customer fields
 * and start asynchronous lookups through the located IDeviceService, which fill DepartmentDevices
 * and SystemDevices when each lookup finishes; the third takes lists that were already fetched. A
 * missing department or system name, or a null list, hides that section through ShowDepartment or
 * ShowSystem. NoDepartments and NoSystems tell the view when a shown section came back empty.
 */
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.Devices.Features.LinkedDevices
{
    public class LinkedDevicesViewModel : ViewModel
    {
        /// <summary>
        /// These start true and are switched off only inside a constructor, so after construction
        /// they never change and raise no change notification.
        /// </summary>
        public bool ShowDepartment { get; } = true;
        public bool ShowSystem { get; } = true;

        public LinkedDevicesViewModel(DeviceModel device)
        {
            Title = TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_TITLE");

            var deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();

            CustomerName = device.DisplayedCustomerName;
            CustomerLocationNumber = device.DisplayedCustomerLocationNumber;
            SerialNumber = device.DisplayedSerialNumber;
            DepartmentName = device.DepartmentName;
            SystemName = device.SystemName;

            // The lookup is keyed by department name plus CustomerLocationNumber, so departments
            // with the same name at other locations are excluded. The continuation assigns through
            // the private setter, which raises the notifications the view needs when results
            // arrive after construction.
            if (!string.IsNullOrEmpty(device.DepartmentName))
            {
                deviceService.GetDevicesByDepartmentAndCustomer(device.DepartmentName, CustomerLocationNumber).ContinueWith(task => { DepartmentDevices = task.Result.ToList(); });
            }
            else
            {
                ShowDepartment = false;
            }

            if (!string.IsNullOrEmpty(device.SystemName))
            {
                deviceService.GetDevicesBySystemAndCustomer(device.SystemName, CustomerLocationNumber).ContinueWith(task => { SystemDevices = task.Result.ToList(); });
            }
            else
            {
                ShowSystem = false;
            }
        }

        /// <summary>
        /// Same flow as the DeviceModel constructor, but the customer comes from ICustomer and the
        /// names from optional arguments; leaving deptName or systName null hides that section
        /// without a service call.
        /// </summary>
        public LinkedDevicesViewModel(string serialNumber, ICustomer customer, string deptName = null, string systName = null)
        {
            Title = TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_TITLE");

            var deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();

            CustomerName = customer.Name;
            CustomerLocationNumber = customer.CustomerLocationNumber;
            SerialNumber = serialNumber;
            DepartmentName = deptName;
            SystemName = systName;

            if (!string.IsNullOrEmpty(deptName))
            {
                deviceService.GetDevicesByDepartmentAndCustomer(deptName, CustomerLocationNumber).ContinueWith(task => { DepartmentDevices = task.Result.ToList(); });
            }
            else
            {
                ShowDepartment = false;
            }

            if (!string.IsNullOrEmpty(systName))
            {
                deviceService.GetDevicesBySystemAndCustomer(systName, CustomerLocationNumber).ContinueWith(task => { SystemDevices = task.Result.ToList(); });
            }
            else
            {
                ShowSystem = false;
            }
        }

        /// <summary>
        /// Takes preloaded lists and makes no service calls. A null list hides its section, while
        /// an empty non-null list keeps the section shown and makes NoDepartments or NoSystems
        /// true.
        /// </summary>
        public LinkedDevicesViewModel(IDevice device, IList<IDevice> departmentDevices, IList<IDevice> systemDevices)
        {
            Title = TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_TITLE");

            CustomerName = device.DisplayedCustomerName;
            CustomerLocationNumber = device.DisplayedCustomerLocationNumber;
            SerialNumber = device.DisplayedSerialNumber;
            DepartmentName = device.DepartmentName;
            SystemName = device.SystemName;

            if (departmentDevices == null)
            {
                ShowDepartment = false;
            }
            else
            {
                DepartmentDevices = departmentDevices;
            }

            if (systemDevices == null)
            {
                ShowSystem = false;
            }
            else
            {
                SystemDevices = systemDevices;
            }
        }

        public string CustomerName { get; }
        public string CustomerLocationNumber { get; }
        public string SerialNumber { get; }
        public string DepartmentName { get; }
        public string SystemName { get; }

        private IList<IDevice> _departmentDevices;
        public IList<IDevice> DepartmentDevices
        {
            get { return _departmentDevices; }
            private set
            {
                // Reference comparison: assigning the same list instance raises nothing.
                // NoDepartments is notified as well because it is computed from this list and has
                // no setter of its own.
                if (_departmentDevices == value) return;
                _departmentDevices = value;
                OnPropertyChanged(nameof(NoDepartments));
                OnPropertyChanged(nameof(DepartmentDevices));
            }
        }
        /// <summary>
        /// True only for a shown section whose lookup has finished with zero devices. While the
        /// list is still null because the lookup is pending, it stays false, so the empty state is
        /// not reported before results arrive.
        /// </summary>
        public bool NoDepartments => ShowDepartment && DepartmentDevices != null && !DepartmentDevices.Any();

        private IList<IDevice> _systemDevices;
        public IList<IDevice> SystemDevices
        {
            get { return _systemDevices; }
            private set
            {
                if (_systemDevices == value) return;
                _systemDevices = value;
                OnPropertyChanged(nameof(NoSystems));
                OnPropertyChanged(nameof(SystemDevices));
            }
        }
        /// <summary>
        /// Mirrors NoDepartments for the system list: ShowSystem true with an empty loaded list
        /// gives true, and a null list gives false.
        /// </summary>
        public bool NoSystems => ShowSystem && SystemDevices != null && !SystemDevices.Any();
    }
}
