using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Business Process class for the DeviceDimensioningConfiguration
    /// </summary>
    internal class DeviceDimensioningConfigurationProcess : IDeviceDimensioningConfigurationProcess
    {
        #region Readonly fields

        /// <summary>
        /// The proxy factory
        /// </summary>        
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// The session process
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDimensioningConfigurationProcess"/> class.
        /// </summary>
        /// <param name="sessionProcess">The session process.</param>
        /// <param name="proxyFactory">The proxy factory.</param>
        public DeviceDimensioningConfigurationProcess(IExtendedSessionProcess sessionProcess, IProxyFactory proxyFactory)
        {
            _sessionProcess = sessionProcess;
            _proxyFactory = proxyFactory;
        }

        #endregion

        #region IDeviceDimensioningConfigurationProcess Members

        /// <summary>
        /// Gets the device dimensioning configuration by device id.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        public IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId)
        {
            // Pattern for every session-bound call here: open, call the service through a fresh
            // proxy, translate, then close in finally.
            try
            {
                // The session is opened inside the try so the finally closes it on every path,
                // including when the remote call throws.
                _sessionProcess.OpenSession();

                var dataEntity = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                    .Call(x => x.GetDeviceDimensioningConfigurationByDevice(deviceId));

                // A missing configuration comes back as null rather than an exception; false asks
                // the translation not to load related entities.
                return dataEntity == null ? null : dataEntity.ToBusinessEntity(false);
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Initializes the device dimensioning configuration.
        /// </summary>
        /// <returns></returns>
        public IDeviceDimensioningConfiguration InitializeDeviceDimensioningConfiguration()
        {
            return new DeviceDimensioningConfiguration();
        }

        /// <summary>
        /// Adds or updates the device dimensioning configuration.
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">The device dimensioning configuration.</param>
        /// <param name="loadAll"></param>
        /// <returns></returns>
        public IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business entity is translated before the call; loadAll decides whether
                // related device, units and type are fetched in full or sent as id-only stubs.
                var dataEntity = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                    .Call(x => x.AddUpdateDeviceDimensioningConfiguration(deviceDimensioningConfiguration.ToDataEntity(_proxyFactory, loadAll)));

                // The result is translated without checking for null, so this relies on the
                // service always returning the saved entity.
                return dataEntity.ToBusinessEntity(false);
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Gets the device dimensioning configuration by customer location number and serial number.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns></returns>
        public IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                var dataEntity = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                    .Call(x => x.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber));

                // Unlike the lookup by device, a null result is passed straight to the
                // translation, so a missing configuration is not turned into null here.
                return dataEntity.ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Adds the update device dimensioning configuration download.
        /// </summary>
        /// <param name="deviceDimensioningConfigurationDownload">The device dimensioning configuration download.</param>
        /// <returns></returns>
        public long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload)
        {
            // No session is opened here, so the caller must already hold one if the service
            // requires it.
            return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                .Call(x => x.AddUpdateDeviceDimensioningConfigurationDownload(deviceDimensioningConfigurationDownload));
        }

        /// <summary>
        /// Applies the model dimensioning configuration.
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">The device dimensioning configuration.</param>
        /// <param name="modelDimensioningConfiguration">The model dimensioning configuration.</param>
        public void ApplyModelDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration, IModelDimensioningConfiguration modelDimensioningConfiguration)
        {
            // Copies the model defaults onto the device configuration in memory only; nothing is
            // saved until the configuration is added or updated.
            deviceDimensioningConfiguration.MaxConveyorSpeed = modelDimensioningConfiguration.MaxConveyorSpeed;
            // Only the unit ids are copied, not the unit objects, so both unit references on the
            // device configuration must already be non-null.
            deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure.EntityId.Id = modelDimensioningConfiguration.ConveyorSpeedUnitOfMeasure.EntityId.Id;
            deviceDimensioningConfiguration.MaxObjectSize = modelDimensioningConfiguration.MaxObjectSize;
            deviceDimensioningConfiguration.MinObjectSize = modelDimensioningConfiguration.MinObjectSize;
            deviceDimensioningConfiguration.Readability = modelDimensioningConfiguration.Readability;
            deviceDimensioningConfiguration.Tolerance = modelDimensioningConfiguration.Tolerance;
            // The device stores the dimensioner type as its code, taken from the model's type
            // object.
            deviceDimensioningConfiguration.Type = modelDimensioningConfiguration.DimensionerType.Type;
            deviceDimensioningConfiguration.UnitOfMeasure.EntityId.Id = modelDimensioningConfiguration.UnitOfMeasure.EntityId.Id;
        }

        /// <summary>
        /// Gets the changed device dimensioning configurations exist.
        /// </summary>
        /// <returns></returns>
        public bool GetChangedDeviceDimensioningConfigurationsExist()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>().Call(x => x.GetChangedDeviceDimensioningConfigurationsExist());
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Gets the changed device dimensioning configurations.
        /// </summary>
        /// <returns></returns>
        public IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();

                var dataEntities = _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                    .Call(x => x.GetChangedDeviceDimensioningConfigurations());

                // The list is translated with related entities loaded, unlike the single-entity
                // reads, and materialized before the session closes.
                return dataEntities.Select(x => x.ToBusinessEntity(true)).ToList();
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Updates the device dimensioning configuration changed flag.
        /// </summary>
        /// <param name="deviceDimensioningConfiguration">The device dimensioning configuration.</param>
        public void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            // Runs without opening a session; the entity is sent with id-only references since
            // loadAll is false.
            _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                .Call(x => x.UpdateDeviceDimensioningConfigurationChangedFlag(deviceDimensioningConfiguration.ToDataEntity(_proxyFactory, false)));
        }

        /// <summary>
        /// Bulks the load device dimensioning configurations from file.
        /// </summary>
        /// <param name="path">The path.</param>
        public void BulkLoadDeviceDimensioningConfigurationsFromFile(string path)
        {
            // The path is passed to the service as is and read on the service side, not on the
            // client, and no session is opened.
            _proxyFactory.CreateProxy<IDeviceDimensioningConfigurationService>()
                .Call(x => x.BulkLoadDeviceDimensioningConfigurationsFromFile(path));
        }

        #endregion
    }
}
