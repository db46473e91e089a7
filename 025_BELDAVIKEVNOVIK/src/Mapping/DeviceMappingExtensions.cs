using AutoMapper;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using System;

namespace BELDAVIK.EVNOVIK.Mapping
{
    /// <summary>
    /// Provides the mapping functionality between the instance of <see cref="ServicedDevice"/> and Customers <see cref="Device"/>
    /// </summary>
    public static class DeviceMappingExtensions
    {
        #region defines

        /// <summary>
        /// The dimensioning key
        /// </summary>
        private const string DIMENSIONING_KEY = "Dimensioning";
        /// <summary>
        /// The barcode key
        /// </summary>
        private const string BARCODE_KEY = "Barcode";

        #endregion defines

        /// <summary>
        /// Translates the provided <paramref name="modelKey" /> into the <see cref="ModelTypeEnum" />
        /// </summary>
        /// <param name="modelKey">The model key.</param>
        /// <returns>The <see cref="ModelTypeEnum" /></returns>
        private static ModelTypeEnum GetModelType(string modelKey)
        {
            // Keys are matched exactly and case-sensitively. Any other key, including null, is
            // treated as weighing.
            switch (modelKey)
            {
                case DIMENSIONING_KEY:
                    return ModelTypeEnum.Dimensioning;

                case BARCODE_KEY:
                    return ModelTypeEnum.Barcode;

                default:
                    return ModelTypeEnum.Weighing;
            }
        }

        #region mapping

        #region input
        /// <summary>
        /// Converts the instance of <see cref="ServicedDevice"/> to NEW <see cref="ServicedDevice"/> instance
        /// <para>To be used instead of creating manually a deep copy</para>.
        /// </summary>
        /// <param name="device">The serviced device to clone.</param>
        /// <returns>The new instance</returns>
        public static ServicedDevice ToNewServicedDevice(this ServicedDevice device)
        {
            var newServicedDevice = new ServicedDevice();
            // AutoMapper creates a new DeviceDetails here, so the source's details are not shared
            // with the copy.
            newServicedDevice.Details = Mapper.Map<DeviceDetails, DeviceDetails>(device.Details);

            // Assigned by reference afterwards, so the copy shares these objects with the source.
            newServicedDevice.Details.ContractCoverage = device.Details.ContractCoverage;
            newServicedDevice.Details.ServiceHierarchy = device.Details.ServiceHierarchy;

            // The configuration is fetched again from the service rather than copied, so the copy
            // holds freshly loaded configuration data.
            SetDeviceConfiguration(device.Details.ActualConfigurationType, device.Details.CustomerLocationNumber, device.Details.SerialNumber, newServicedDevice.Details);

            return newServicedDevice;
        }

        /// <summary>
        /// Converts the instance of <see cref="Device"/> coming from business service
        /// to the <see cref="ServicedDevice"/> which is being reported by user 
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="existingDeviceToBeServiced">The existing device to be serviced. If not provided the new instance of <see cref="ServicedDevice" /> is created.</param>
        /// <returns>The actual instance of <see cref="ServicedDevice"/></returns>
        public static ServicedDevice ToServicedDevice(this IDevice device, ServicedDevice existingDeviceToBeServiced = null)
        {
            var deviceToBeServiced = existingDeviceToBeServiced ?? new ServicedDevice();
            // Captured before the AutoMapper call overwrites Details, so they can be restored
            // below when the incoming device carries no service hierarchy.
            var serviceHierarchyId = deviceToBeServiced.Details.ServiceHierarchyId;
            var sapIObjectId = deviceToBeServiced.Details.SAPIObjectId;

            // Maps into the existing Details instance, so fields the map does not touch keep their
            // reported values.
            deviceToBeServiced.Details = Mapper.Map<Device, DeviceDetails>((Device)device, deviceToBeServiced.Details);

            if (device.Manufacturer != null)
            {
                deviceToBeServiced.Details.ManufacturerName = device.Manufacturer.Name;
            }

            var actualConfigurationType = ModelTypeEnum.Weighing;

            // Without a model the configuration type stays Weighing, so the weighing configuration
            // service is queried. ModelType is dereferenced without a null check.
            if (device.Model != null)
            {
                deviceToBeServiced.Details.ModelName = device.Model.Name;
                actualConfigurationType = GetModelType(device.Model.ModelType.Key);
            }

            // Stored so that ToNewServicedDevice can later pick the same configuration service.
            deviceToBeServiced.Details.ActualConfigurationType = actualConfigurationType;

            // A null SalesOrg on the incoming device does not clear a value already on the
            // serviced device.
            if (device.SalesOrg != null)
            {
                deviceToBeServiced.Details.SalesOrg = device.SalesOrg;
            }

            if (device.ServiceHierarchy != null)
            {
                deviceToBeServiced.Details.ServiceHierarchy = device.ServiceHierarchy;
            }
            else
            {
                // Null-conditional because the method may run without an existing device; only an
                // existing device that already had a hierarchy gets its previous id and SAP object
                // id back.
                if (existingDeviceToBeServiced?.Details?.ServiceHierarchy != null)
                {
                    deviceToBeServiced.Details.ServiceHierarchyId = serviceHierarchyId;
                    deviceToBeServiced.Details.SAPIObjectId = sapIObjectId;
                }
                else
                {
                    // "0" marks "no service hierarchy"; ToDevice skips the hierarchy lookup for
                    // exactly this value.
                    deviceToBeServiced.Details.ServiceHierarchyId = "0";
                }
            }

            // Configuration is looked up only when a customer is present, because the lookup is
            // keyed by the customer location number together with the serial number.
            if (device.Customer != null)
            {
                SetDeviceConfiguration(actualConfigurationType, device.Customer.CustomerLocationNumber, device.SerialNumber, deviceToBeServiced.Details);
            }

            // A positive local entity id means the device already exists in the local database; a
            // zero or negative id leaves the flag as the mapper set it.
            if (device.EntityId.Id > 0)
            {
                deviceToBeServiced.Details.IsLocalDbDevice = true;
            }

            return deviceToBeServiced;
        }

        #endregion input

        #region output

        /// <summary>
        /// Converts the <param name="deviceToBeServiced" /> type <see cref="ServicedDevice" /> 
        /// to the <see cref="Device" />, which is coming from Customers to be provided to a methods 
        /// responsible to create or update a device on Customers side. 
        /// </summary>
        /// <param name="deviceToBeServiced">The device to be serviced.</param>
        /// <returns>The instance of the <see cref="Device"/></returns>
        public static IDevice ToDevice(this ServicedDevice deviceToBeServiced)
        {
            // Customer, manufacturer and model are replaced by service lookups below, keyed by the
            // location number and names held in the details.
            var deviceToEdit = Mapper.Map<DeviceDetails, Device>(deviceToBeServiced.Details);

            // it's needed the destination type device!
            deviceToEdit.Customer = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByLocationNumber(deviceToBeServiced.Details.CustomerLocationNumber));

            deviceToEdit.Manufacturer = DSMUtilities.Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.GetManufacturerByName(deviceToBeServiced.Details.ManufacturerName));

            deviceToEdit.Model = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelByNameAndManufacturer(deviceToBeServiced.Details.ModelName, deviceToBeServiced.Details.ManufacturerName));

            // Skips the lookup when the mapped device already has a hierarchy or the id is the "0"
            // marker. An id that does not parse as a long is silently ignored and leaves the
            // hierarchy null.
            if (deviceToEdit.ServiceHierarchy == null && deviceToBeServiced.Details.ServiceHierarchyId != "0")
            {
                if (long.TryParse(deviceToBeServiced.Details.ServiceHierarchyId, out long serviceHierarchyId))
                {
                    deviceToEdit.ServiceHierarchy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>().Call(x => x.GetServiceHierarchy(new VALTEMEX.Core.Identifier<IServiceHierarchy>(serviceHierarchyId), TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
                }
            }

            if (deviceToEdit.SalesOrg == null && deviceToBeServiced.Details.SalesOrg != null)
            {
                deviceToEdit.SalesOrg = deviceToBeServiced.Details.SalesOrg;
            }

            // Runs after the hierarchy is resolved. When the hierarchy has a model type, the
            // generic model for that type and manufacturer replaces the model looked up by name
            // above, even if that lookup succeeded.
            if (deviceToEdit.Manufacturer != null && deviceToEdit.ServiceHierarchy != null && deviceToEdit.ServiceHierarchy.ModelType != null)
            {
                deviceToEdit.Model = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetGenericModelByModelTypeAndManufacturer(deviceToEdit.ServiceHierarchy.ModelType.Name, deviceToEdit.Manufacturer.Name));
            }

            return deviceToEdit;
        }

        /// <summary>
        /// Converts the <param name="deviceDetails" /> to the <see cref="Device" />, which is coming from Customers to be provided to a methods
        /// responsible to create or update a device on Customers side. 
        /// </summary>
        /// <param name="deviceDetails">The device details to be mapped.</param>
        /// <returns>The instance of the <see cref="Device"/></returns>
        public static IDevice ToDevice(this DeviceDetails deviceDetails)
        {
            var deviceToEdit = Mapper.Map<DeviceDetails, Device>(deviceDetails);

            // it's needed the destination type device!
            deviceToEdit.Customer = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByLocationNumber(deviceDetails.CustomerLocationNumber));

            deviceToEdit.Manufacturer = DSMUtilities.Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.GetManufacturerByName(deviceDetails.ManufacturerName));

            deviceToEdit.Model = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelByNameAndManufacturer(deviceDetails.ModelName, deviceDetails.ManufacturerName));

            if (deviceToEdit.ServiceHierarchy == null && deviceDetails.ServiceHierarchyId != "0")
            {
                if (long.TryParse(deviceDetails.ServiceHierarchyId, out long serviceHierarchyId))
                {
                    deviceToEdit.ServiceHierarchy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>().Call(x => x.GetServiceHierarchy(new VALTEMEX.Core.Identifier<IServiceHierarchy>(serviceHierarchyId), TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
                }
            }

            // The generic model for the hierarchy's model type replaces the model found by name.
            // Unlike the ServicedDevice overload, this overload does not copy SalesOrg from the
            // details.
            if (deviceToEdit.Manufacturer != null && deviceToEdit.ServiceHierarchy != null && deviceToEdit.ServiceHierarchy.ModelType != null)
            {
                deviceToEdit.Model = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetGenericModelByModelTypeAndManufacturer(deviceToEdit.ServiceHierarchy.ModelType.Name, deviceToEdit.Manufacturer.Name));
            }

            return deviceToEdit;
        }

        #endregion output

        /// <summary>
        /// Gets the device configuration and populates the <see cref="DeviceDetails.WeighingConfiguration"/> or <see cref="DeviceDetails.ConfigurationViewModel"/> property.
        /// <para>Depend on the <paramref name="modelType"/>.</para>
        /// <para>Based on the modelType the data is taken from the appropriate configuration service.</para>
        /// </summary>
        /// <param name="modelType">Type of the model.</param>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="details">The instance of the class where the configuration will be set into.</param>
        private static void SetDeviceConfiguration(ModelTypeEnum modelType, string customerLocationNumber, string serialNumber, DeviceDetails details)
        {
            // Dimensioning and barcode fill ConfigurationViewModel; every other type fills
            // WeighingConfiguration. The property that is not chosen is left untouched.
            switch (modelType)
            {
                case ModelTypeEnum.Dimensioning:
                    details.ConfigurationViewModel = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>().Call(y => y.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber));
                    break;

                case ModelTypeEnum.Barcode:
                    details.ConfigurationViewModel = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>().Call(y => y.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber));
                    break;

                default:
                    details.WeighingConfiguration = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>().Call(y => y.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber));
                    break;
            }
        }

        #endregion mapping
    }// class end
}// namespace end
