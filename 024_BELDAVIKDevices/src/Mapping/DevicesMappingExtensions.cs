/*
 * Gives short extension methods for converting between device view models, DTOs, entities and
 * configurations. Each one calls ExpressMapper for a pair registered in DevicesMapping.Register.
 * The two ToDevice overloads either fill a given Device or create a new one. The view-model
 * overload then makes sure Model and Model.ModelType exist. The DeviceDetails overload fetches the
 * stored device from the service and fills two members left null by mapping.
 */
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Configurations;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.Model;
using ExpressMapper.Extensions;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using PRIRONOR.TD.Contracts.Devices;
using VALTEMEX.Data.Core.DomainDriven;

namespace BELDAVIK.Devices.Mapping
{
    public static class DevicesMappingExtensions
    {
        public static DeviceViewModel ToDeviceViewModel(this IDevice device)
        {
            return device.Map<IDevice, DeviceViewModel>();
        }
        /// <summary>
        /// When a target device is given, the view model's values are mapped onto that instance and
        /// it is returned; otherwise a new Device is created.
        /// </summary>
        public static IDevice ToDevice(this DeviceViewModel deviceVm, Device device = null)
        {
            Device dev;
            if (device != null)
            {
                dev = deviceVm.Map(device);
            }
            else
            {
                dev = deviceVm.Map<DeviceViewModel, Device>();
            }
            if (dev.Model == null)
            {
                dev.Model = new Model();
            }
            // Only when no model type was mapped is one built from deviceVm.ModelType, which must
            // then be non-null.
            if (dev.Model.ModelType == null)
            {
                dev.Model.ModelType = new ModelType()
                {
                    Name = deviceVm.ModelType.Name,
                    EntityId = deviceVm.ModelType.EntityId
                };
            }
            return dev;
        }
        /// <summary>
        /// The name deviceVm holds a DeviceDetails here, not a view model.
        /// </summary>
        public static IDevice ToDevice(this DeviceDetails deviceVm, Device device = null)
        {
            Device devResult;
            if (device != null)
            {
                devResult = deviceVm.Map(device);
            }
            else
            {
                devResult = deviceVm.Map<DeviceDetails, Device>();
            }
            // Makes one service call per conversion; devResult.EntityId must be set, since its Id
            // is used to fetch the stored device.
            var svcDev = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(x => x.GetDevice(new Identifier<IDevice>(devResult.EntityId.Id)));
            if (svcDev != null)
            {
                // Only null members are filled from the stored device, so mapped values take
                // precedence.
                if (devResult.ServiceHierarchy == null) devResult.ServiceHierarchy = svcDev.ServiceHierarchy;
                if (devResult.SapiObjectId == null) devResult.SapiObjectId = svcDev.SapiObjectId;
            }
            return devResult;
        }
        /// <summary>
        /// Renames the three object notes to service notes and leaves EnvironmentalFactors unset.
        /// </summary>
        public static DeviceDetails ToDeviceDetails(this DeviceModel device)
        {
            return device.Map<DeviceModel, DeviceDetails>();
        }

        public static NullableDimension ToNullableDimension(this Dimension dim)
        {
            return dim.Map<Dimension, NullableDimension>();
        }

        public static Dimension ToDimension(this NullableDimension dim)
        {
            return dim.Map<NullableDimension, Dimension>();
        }

        public static IDeviceWeighingConfiguration ToDeviceWeighingConfiguration(this WeighingConfigViewModel vm)
        {
            return vm.Map<WeighingConfigViewModel,DeviceWeighingConfiguration>();
        }

        public static IDeviceDimensioningConfiguration ToDeviceDimensioningConfiguration(this DimensioningConfigViewModel vm)
        {
            // Throws if any min, max or readability component on the view model is null, and
            // always yields a zero tolerance.
            return vm.Map<DimensioningConfigViewModel, DeviceDimensioningConfiguration>();
        }

        public static IDeviceBarcodeConfiguration ToDeviceBarcodeConfiguration(this BarcodeConfigViewModel vm)
        {
            return vm.Map<BarcodeConfigViewModel,DeviceBarcodeConfiguration>();
        }

        public static IDeviceAutomaticWeighingConfiguration ToDeviceAutomaticWeighingConfiguration(this AutomaticWeighingConfigViewModel vm)
        {
            return vm.Map<AutomaticWeighingConfigViewModel, DeviceAutomaticWeighingConfiguration>();
        }
    }
}
