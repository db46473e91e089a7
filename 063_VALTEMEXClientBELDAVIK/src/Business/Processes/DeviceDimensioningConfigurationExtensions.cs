/*
 * Converts a business-layer dimensioning configuration into a data-layer entity resolved from the
 * container. Scalar settings are copied directly. The device and dimensioner type are fetched
 * through service proxies before any branching. With loadAll, the related entities are attached as
 * full objects. Otherwise they are replaced by container-resolved stubs that carry only their ids.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Container = VALTEMEX.Core.Container;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Extension methods for the DeviceDimensioningConfiguration
    /// </summary>
    public static class DeviceDimensioningConfigurationExtensions
    {
        /// <summary>
        /// To the data entity.
        /// </summary>
        /// <param name="interfaceEntity">The interface entity.</param>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="loadAll">if set to <c>true</c> [load all].</param>
        /// <returns></returns>
        public static IDeviceDimensioningConfiguration ToDataEntity(
            this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceDimensioningConfiguration interfaceEntity, IProxyFactory proxyFactory, bool loadAll)
        {
            var entity = interfaceEntity as DeviceDimensioningConfiguration;
            // The `as` cast yields null both for a null argument and for any implementation other
            // than the concrete business class, so either case returns null instead of throwing.
            if (entity == null)
            {
                return null;
            }
            proxyFactory.CreateProxy<ILengthUnitOfMeasureService>();
            proxyFactory.CreateProxy<ISpeedUnitOfMeasureService>();

            var dimensionerTypeProxy = proxyFactory.CreateProxy<IDimensionerTypeService>();
            var deviceProxy = proxyFactory.CreateProxy<IDeviceService>();

            IDeviceDimensioningConfiguration dataEntity = Container.Current.Resolve<IDeviceDimensioningConfiguration>();

            // Both lookups run on every call, even when loadAll is false. In that case only the
            // dimensioner type's id is used, and the fetched device is discarded in favour of a
            // stub built from entity.DeviceId.
            IDevice device = deviceProxy.Call(x => x.GetDeviceById(entity.DeviceId));
            IDimensionerType dimensionerType = dimensionerTypeProxy.Call(x => x.GetDimensionerTypeByType(entity.Type));

            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.ServerId = entity.ServerId;
            dataEntity.Tolerance = entity.Tolerance;
            dataEntity.MinObjectSize = entity.MinObjectSize;
            dataEntity.MaxObjectSize = entity.MaxObjectSize;
            dataEntity.Readability = entity.Readability;
            dataEntity.MaxConveyorSpeed = entity.MaxConveyorSpeed;
            dataEntity.DataHasChanged = entity.DataHasChanged;
            // With loadAll the result carries complete related objects; without it, only
            // references by id.
            if (loadAll)
            {
                dataEntity.Device = device;
                dataEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
                dataEntity.ConveyorSpeedUnitOfMeasure = entity.ConveyorSpeedUnitOfMeasure.ToDataEntity();
                dataEntity.Type = dimensionerType;
            }
            else
            {
                dataEntity.Device = Container.Current.Resolve<IDevice>();
                dataEntity.Device.EntityId.Id = entity.DeviceId;
                // The conveyor speed unit is optional, so it stays unset when the source has none.
                // The length unit below is always copied.
                if (entity.ConveyorSpeedUnitOfMeasure != null)
                {
                    dataEntity.ConveyorSpeedUnitOfMeasure = Container.Current.Resolve<ISpeedUnitOfMeasure>();
                    dataEntity.ConveyorSpeedUnitOfMeasure.EntityId.Id = entity.ConveyorSpeedUnitOfMeasure.EntityId.Id;
                }
                dataEntity.UnitOfMeasure = Container.Current.Resolve<ILengthUnitOfMeasure>();
                dataEntity.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;
                // When no dimensioner type matches entity.Type, the lookup returns null and Type
                // is left unassigned.
                if (dimensionerType != null)
                {
                    dataEntity.Type = Container.Current.Resolve<IDimensionerType>();
                    dataEntity.Type.EntityId.Id = dimensionerType.EntityId.Id;
                }
            }
            return dataEntity;
        }
    }
}
