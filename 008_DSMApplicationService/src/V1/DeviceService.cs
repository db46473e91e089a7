/*
 * Answers device queries for a WCF service contract. The constructor resolves a data-access
 * service and two converters from the service locator. Each call then looks up device data, either
 * through the data-access service or through remote process proxies. Absent results become typed
 * FaultExceptions, or null in the Try variant. Automatic weighing devices need two lookups, the
 * core device and then its weighing configuration, and both results are passed to the converter
 * together.
 */
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.Converters;
using System;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Devices.Faults;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.ValueMap.EnumConverting;
using Microsoft.Practices.ServiceLocation;

namespace DSMApplication.Service.V1
{
    public class DeviceService : IDeviceService
    {
        private readonly IDeviceDataAccessService _deviceDataAccessService;
        private readonly IEnumConverter<DeviceType> _deviceTypeConverter;
        private readonly IAutomatedWeighingConverter _automatedWeighingConverter;


        /// <summary>
        /// Dependencies come from ServiceLocator.Current, so a locator must be configured before
        /// any instance is created. The instance keeps what it resolved for its whole lifetime.
        /// </summary>
        public DeviceService()
        {
            _deviceDataAccessService = ServiceLocator.Current.GetInstance<IDeviceDataAccessService>();
            _deviceTypeConverter = ServiceLocator.Current.GetInstance<IEnumConverter<DeviceType>>();
            _automatedWeighingConverter = ServiceLocator.Current.GetInstance<IAutomatedWeighingConverter>();
        }

        public DeviceType GetDeviceType(int id)
        {
            var deviceType = _deviceDataAccessService.GetDeviceType(id);

            // A null or empty type string means no device has this id, and the client receives
            // that as a DeviceNotFoundFault.
            if (String.IsNullOrEmpty(deviceType))
            {
                throw new FaultException<DeviceNotFoundFault>(new DeviceNotFoundFault() { DeviceId = id });
            }

            // The stored type string is turned into the DeviceType enum by the resolved converter.
            return _deviceTypeConverter.ConvertToEnum(deviceType);
        }

        public Device GetAutomaticWeighingDevice(int id)
        {
            // The core device is fetched first; the configuration lookup below runs only if the
            // device exists.
            var coreDevice = DSMUtilities.Proxy.Current.Factory
                .CreateProxy<IDeviceProcess>()
                .Call(x => x.GetDevice(new VALTEMEX.Core.Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>(id)));
            if (coreDevice == null)
            {
                throw new FaultException<DeviceNotFoundFault>(new DeviceNotFoundFault() { DeviceId = id });
            }

            var deviceConfig = DSMUtilities.Proxy.Current.Factory
                .CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>()
                .Call(x => x.GetDeviceAutomaticWeighingConfigurationByDevice(id));

            // The device exists but has no automatic weighing configuration, so the fault names
            // the expected type instead of reporting a missing device.
            if (deviceConfig == null)
            {
                throw new FaultException<InvalidDeviceTypeFault>(new InvalidDeviceTypeFault() { ExpectedDeviceType = DeviceType.AutomaticWeighing });
            }

            // The converter needs the id, the core device and its configuration together to build
            // the contract Device.
            return _automatedWeighingConverter.Convert(id, coreDevice, deviceConfig);
        }

        /// <summary>
        /// Makes the same two lookups as GetAutomaticWeighingDevice, but either missing result
        /// gives null instead of a fault. The caller therefore cannot tell an unknown id from a
        /// device of another type.
        /// </summary>
        public Device TryGetAutomaticWeighingDevice(int id)
        {
            var coreDevice = DSMUtilities.Proxy.Current.Factory
                .CreateProxy<IDeviceProcess>()
                .Call(x => x.GetDevice(new VALTEMEX.Core.Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>(id)));
            if (coreDevice == null)
            {
                return null;
            }

            var deviceConfig = DSMUtilities.Proxy.Current.Factory
                .CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>()
                .Call(x => x.GetDeviceAutomaticWeighingConfigurationByDevice(id));

            if (deviceConfig == null)
            {
                return null;
            }

            return _automatedWeighingConverter.Convert(id, coreDevice, deviceConfig);
        }

        /// <summary>
        /// Returns true unconditionally, so any answer at all tells a caller the service is
        /// reachable.
        /// </summary>
        public bool IsServiceWorking()
        {
            return true;
        }
    }
}
