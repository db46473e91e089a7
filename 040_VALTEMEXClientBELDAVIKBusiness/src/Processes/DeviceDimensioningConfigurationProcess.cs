/*
 * Handles per-device dimensioning configurations by forwarding each request to a remote service
 * through proxies from the proxy factory. It converts data entities to business entities on the
 * way back, and business entities to data entities on the way out. Most methods open a session
 * before the service call and close it in a finally block, so the session is closed even when the
 * call throws. AddUpdateDeviceDimensioningConfigurationDownload,
 * UpdateDeviceDimensioningConfigurationChangedFlag and
 * BulkLoadDeviceDimensioningConfigurationsFromFile call the service without opening one.
 * ApplyModelDimensioningConfiguration works only in memory. The ToDataEntity extension builds the
 * outgoing data entity and itself calls the device and dimensioner type services.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Holds no state of its own beyond the injected session process and proxy factory, so each
    /// call builds a fresh service proxy.
    /// </summary>
    internal class DeviceDimensioningConfigurationProcess : IDeviceDimensioningConfigurationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public DeviceDimensioningConfigurationProcess(IExtendedSessionProcess sessionProcess, IProxyFactory proxyFactory)
        {
            _sessionProcess = sessionProcess;
            _proxyFactory = proxyFactory;
        }
        public IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The service may return null for an unknown device; that case is returned as null
                // instead of being passed to ToBusinessEntity.
                var deviceDimensioningConfiguration = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.GetDeviceDimensioningConfigurationByDevice(deviceId));
                return deviceDimensioningConfiguration != null ? deviceDimensioningConfiguration.ToBusinessEntity(false) : null;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Creates an empty, unsaved configuration without opening a session or calling the
        /// service; it is stored only when passed to AddUpdateDeviceDimensioningConfiguration.
        /// </summary>
        public IDeviceDimensioningConfiguration InitializeDeviceDimensioningConfiguration()
        {
            return new DeviceDimensioningConfiguration();
        }
        public IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToDataEntity runs inside the lambda, so its own device and dimensioner type
                // lookups happen while this session is open. If the argument is not the concrete
                // DeviceDimensioningConfiguration class, ToDataEntity returns null and null is
                // sent to the service.
                var savedDeviceDimensioner = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.AddUpdateDeviceDimensioningConfiguration(deviceDimensioningConfiguration.ToDataEntity(_proxyFactory, loadAll)));
                return savedDeviceDimensioner.ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber,
                                                                                                        string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                                    .Call(T => T.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber))
                                    .ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Passes the contract to the service unchanged, with no entity conversion and no session,
        /// and returns the service's long result.
        /// </summary>
        public long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload)
        {
            return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.AddUpdateDeviceDimensioningConfigurationDownload(deviceDimensioningConfigurationDownload));
        }
        /// <summary>
        /// Copies the model's settings onto the device configuration in memory; nothing is saved
        /// until the configuration goes through AddUpdateDeviceDimensioningConfiguration. The two
        /// units of measure are not replaced: only the Id inside the existing objects is
        /// overwritten, so the device configuration's UnitOfMeasure and ConveyorSpeedUnitOfMeasure
        /// must already be set. The dimensioner type is copied as its Type string, which
        /// ToDataEntity later resolves back to an entity.
        /// </summary>
        public void ApplyModelDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration,
                                                               IModelDimensioningConfiguration modelDimensioningConfiguration)
        {
            deviceDimensioningConfiguration.MaxConveyorSpeed = modelDimensioningConfiguration.MaxConveyorSpeed;
            deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure.EntityId.Id = modelDimensioningConfiguration.ConveyorSpeedUnitOfMeasure.EntityId.Id;
            deviceDimensioningConfiguration.MaxObjectSize = modelDimensioningConfiguration.MaxObjectSize;
            deviceDimensioningConfiguration.MinObjectSize = modelDimensioningConfiguration.MinObjectSize;
            deviceDimensioningConfiguration.Readability = modelDimensioningConfiguration.Readability;
            deviceDimensioningConfiguration.Tolerance = modelDimensioningConfiguration.Tolerance;
            deviceDimensioningConfiguration.Type = modelDimensioningConfiguration.DimensionerType.Type;
            deviceDimensioningConfiguration.UnitOfMeasure.EntityId.Id = modelDimensioningConfiguration.UnitOfMeasure.EntityId.Id;
            deviceDimensioningConfiguration.ApprovalNumber = modelDimensioningConfiguration.ApprovalNumber;
        }
        public bool GetChangedDeviceDimensioningConfigurationsExist()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.GetChangedDeviceDimensioningConfigurationsExist());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();
                // Select is lazy, so ToList is what forces every conversion to run before the
                // finally block closes the session.
                return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.GetChangedDeviceDimensioningConfigurations())
                                    .Select(x => x.ToBusinessEntity(true)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            // Converts with loadAll false, so the device, units and type are sent as objects
            // carrying only their ids. No session is opened here.
            _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                         .Call(T => T.UpdateDeviceDimensioningConfigurationChangedFlag(deviceDimensioningConfiguration.ToDataEntity(_proxyFactory, false)));
        }
        public void BulkLoadDeviceDimensioningConfigurationsFromFile(string path)
        {
            // The path string goes to the service as given; no session is opened here.
            _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(T => T.BulkLoadDeviceDimensioningConfigurationsFromFile(path));
        }
    }
    public static class DeviceDimensioningConfigurationExtensions
    {
        /// <summary>
        /// Returns null when interfaceEntity is null or is not the concrete
        /// DeviceDimensioningConfiguration class, because the as-cast yields null in both cases.
        /// </summary>
        public static DataEntities.IDeviceDimensioningConfiguration ToDataEntity(this IDeviceDimensioningConfiguration interfaceEntity, IProxyFactory proxyFactory,
                                                                    bool loadAll)
        {
            var entity = interfaceEntity as DeviceDimensioningConfiguration;
            if (entity == null) return null;
            proxyFactory.CreateProxy<ILengthUnitOfMeasureService>();
            proxyFactory.CreateProxy<ISpeedUnitOfMeasureService>();
            var dimensionerTypeService = proxyFactory.CreateProxy<IDimensionerTypeService>();
            var deviceService = proxyFactory.CreateProxy<IDeviceService>();
            // The data entity comes from the container rather than a constructor, so its concrete
            // type is whatever is registered for the interface.
            var dataentity = Container.Current.Resolve<DataEntities.IDeviceDimensioningConfiguration>();
            // Both lookups run before the loadAll branch, so the type lookup by string happens in
            // either mode. With loadAll true the fetched objects are attached whole; with false
            // only the type's id is carried over.
            var device = deviceService.Call(T => T.GetDeviceById(entity.DeviceId));
            var type = dimensionerTypeService.Call(T => T.GetDimensionerTypeByType(entity.Type));
            dataentity.EntityId.Id = entity.EntityId.Id;
            dataentity.ServerId = entity.ServerId;
            dataentity.Tolerance = entity.Tolerance;
            dataentity.MinObjectSize = entity.MinObjectSize;
            dataentity.MaxObjectSize = entity.MaxObjectSize;
            dataentity.Readability = entity.Readability;
            dataentity.MaxConveyorSpeed = entity.MaxConveyorSpeed;
            dataentity.DataHasChanged = entity.DataHasChanged;
            dataentity.ApprovalNumber = entity.ApprovalNumber;
            // loadAll true attaches the full device and type from the lookups and converts both
            // units of measure into data entities.
            if (loadAll)
            {
                dataentity.Device = device;
                dataentity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
                dataentity.ConveyorSpeedUnitOfMeasure = entity.ConveyorSpeedUnitOfMeasure.ToDataEntity();
                dataentity.Type = type;
            }
            else
            {
                // loadAll false builds stub entities from the container that carry only an id,
                // e.g. a device stub whose EntityId.Id equals entity.DeviceId.
                dataentity.Device = Container.Current.Resolve<DataEntities.IDevice>();
                dataentity.Device.EntityId.Id = entity.DeviceId;
                // The conveyor speed unit is optional in this branch and is left unset when null.
                // UnitOfMeasure below is read without a check, so it must be set.
                if (entity.ConveyorSpeedUnitOfMeasure != null)
                {
                    dataentity.ConveyorSpeedUnitOfMeasure = Container.Current.Resolve<DataEntities.ISpeedUnitOfMeasure>();
                    dataentity.ConveyorSpeedUnitOfMeasure.EntityId.Id = entity.ConveyorSpeedUnitOfMeasure.EntityId.Id;
                }
                dataentity.UnitOfMeasure = Container.Current.Resolve<DataEntities.ILengthUnitOfMeasure>();
                dataentity.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;
                // When no dimensioner type matches entity.Type, the lookup returns null and Type
                // is left unset.
                if (type != null)
                {
                    dataentity.Type = Container.Current.Resolve<DataEntities.IDimensionerType>();
                    dataentity.Type.EntityId.Id = type.EntityId.Id;
                }
            }
            return dataentity;
        }
    }
}
