/*
 * Connects business-layer device automatic weighing configurations to a remote service through a
 * fresh proxy per call. Outgoing entities are translated with ToDataEntity, which is also handed
 * the proxy factory, and returned data entities are translated back with ToBusinessEntity. The
 * read calls and the add/update call run inside an OpenSession/CloseSession pair. The download,
 * bulk-load and changed-flag calls reach the service without touching the session.
 * ApplyModelAutomaticWeighingConfiguration and InitializeDeviceAutomaticWeighingConfiguration work
 * purely in memory and make no service call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Implements business process methods for the device automatic weighing configuration.
    /// </summary>
    internal class DeviceAutomaticWeighingConfigurationProcess : IDeviceAutomaticWeighingConfigurationProcess
    {
        #region Member Variables

        /// <summary>
        /// Source of a new service proxy for each call, and also passed into ToDataEntity during
        /// translation.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Wrapped around the session-scoped calls so each of those service calls gets its own
        /// open/close pair.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion

        #region Construction

        public DeviceAutomaticWeighingConfigurationProcess(IExtendedSessionProcess sessionProcess, IProxyFactory proxyFactory)
        {
            _sessionProcess = sessionProcess;
            _proxyFactory = proxyFactory;
        }

        #endregion

        #region IDeviceAutomaticWeighingConfigurationProcess Members

        /// <summary>
        /// The loadAll argument, true by default, only affects the outgoing ToDataEntity
        /// translation. The saved entity returned by the service is always translated with false,
        /// whatever loadAll was.
        /// </summary>
        public IDeviceAutomaticWeighingConfiguration AddUpdateDeviceAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration, bool loadAll = true)
        {
            try
            {
                _sessionProcess.OpenSession();
                var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
                return deviceAutomaticWeighingConfigurationService.Call(x => x.AddUpdateDeviceAutomaticWeighingConfiguration(deviceAutomaticWeighingConfiguration.ToDataEntity(_proxyFactory, loadAll)))
                    .ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Runs without opening or closing a session. The contract object goes to the service
        /// untranslated, and the service's long result is returned directly.
        /// </summary>
        public long AddUpdateDeviceAutomaticWeighingConfigurationDownload(DeviceAutomaticWeighingConfigurationContract deviceAutomaticWeighingConfigurationDownload)
        {
            var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
            return deviceAutomaticWeighingConfigurationService.Call(x => x.AddUpdateDeviceAutomaticWeighingConfigurationDownload(deviceAutomaticWeighingConfigurationDownload));
        }

        /// <summary>
        /// Copies the model's settings onto the device configuration in memory without saving
        /// anything. Referenced entities are copied by setting Id on the device's existing EntityId
        /// objects, so AutomaticWeighingType, Class, Mass, SpeedLength, SpeedTime and Length must
        /// already be non-null on both sides. For example, a model Mass id of 7 makes the device's
        /// Mass.EntityId.Id 7 while the device keeps its own Mass object.
        /// </summary>
        public void ApplyModelAutomaticWeighingConfiguration(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration, IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration)
        {
            deviceAutomaticWeighingConfiguration.AutomaticWeighingType.EntityId.Id = modelAutomaticWeighingConfiguration.AutomaticWeighingType.EntityId.Id;
            deviceAutomaticWeighingConfiguration.Class.EntityId.Id = modelAutomaticWeighingConfiguration.Class.EntityId.Id;
            deviceAutomaticWeighingConfiguration.NumberOfLanes = modelAutomaticWeighingConfiguration.NumberOfLanes;
            deviceAutomaticWeighingConfiguration.WeighingConveyorsPerLanes = modelAutomaticWeighingConfiguration.WeighingConveyorsPerLanes;
            deviceAutomaticWeighingConfiguration.Mass.EntityId.Id = modelAutomaticWeighingConfiguration.Mass.EntityId.Id;
            deviceAutomaticWeighingConfiguration.SpeedLength.EntityId.Id = modelAutomaticWeighingConfiguration.SpeedLength.EntityId.Id;
            deviceAutomaticWeighingConfiguration.SpeedTime.EntityId.Id = modelAutomaticWeighingConfiguration.SpeedTime.EntityId.Id;
            deviceAutomaticWeighingConfiguration.Length.EntityId.Id = modelAutomaticWeighingConfiguration.Length.EntityId.Id;
            // The JSON text is copied as a string and is not parsed here.
            deviceAutomaticWeighingConfiguration.ChildConfigurationsJson = modelAutomaticWeighingConfiguration.ChildConfigurationsJson;
            // The model's Name lands in the device's ConfigurationName property.
            deviceAutomaticWeighingConfiguration.ConfigurationName = modelAutomaticWeighingConfiguration.Name;
            deviceAutomaticWeighingConfiguration.MaxBeltSpeed = modelAutomaticWeighingConfiguration.MaxBeltSpeed;
            deviceAutomaticWeighingConfiguration.LaneWidth = modelAutomaticWeighingConfiguration.LaneWidth;
            deviceAutomaticWeighingConfiguration.IsBidirectional = modelAutomaticWeighingConfiguration.IsBidirectional;
        }

        /// <summary>
        /// The path string is forwarded to the service unchanged; no session is opened and nothing
        /// is returned.
        /// </summary>
        public void BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(string path)
        {
            var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
            deviceAutomaticWeighingConfigurationService.Call(x => x.BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(path));
        }

        /// <summary>
        /// This is the only read that translates with ToBusinessEntity(true). ToList forces every
        /// item to be translated before the finally block closes the session.
        /// </summary>
        public IList<IDeviceAutomaticWeighingConfiguration> GetChangedDeviceAutomaticWeighingConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();
                var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
                return deviceAutomaticWeighingConfigurationService
                    .Call(x => x.GetChangedDeviceAutomaticWeighingConfigurations())
                    .Select(x => x.ToBusinessEntity(true))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the service's boolean directly, so callers can test for changes without fetching
        /// and translating the configurations.
        /// </summary>
        public bool GetChangedDeviceAutomaticWeighingConfigurationsExist()
        {
            try
            {
                _sessionProcess.OpenSession();
                var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
                return deviceAutomaticWeighingConfigurationService.Call(x => x.GetChangedDeviceAutomaticWeighingConfigurationsExist());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Finds a configuration by the pair of customer location number and serial number, then
        /// translates it with false like the other single-item reads.
        /// </summary>
        public IDeviceAutomaticWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
                return deviceAutomaticWeighingConfigurationService.Call(x => x.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber))
                    .ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDeviceAutomaticWeighingConfiguration GetDeviceAutomaticWeighingConfigurationByDevice(long deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();
                var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
                var result = deviceAutomaticWeighingConfigurationService.Call(x => x.GetDeviceAutomaticWeighingConfigurationByDevice(deviceId));
                // The service result is checked for null, so a device without a configuration
                // yields null instead of a translation attempt.
                return result == null ? null : result.ToBusinessEntity(false);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Creates a new, unsaved configuration locally, with no session and no service call.
        /// </summary>
        public IDeviceAutomaticWeighingConfiguration InitializeDeviceAutomaticWeighingConfiguration()
        {
            return new DeviceAutomaticWeighingConfiguration();
        }

        /// <summary>
        /// Runs without a session. The entity is translated with loadAll set to false before being
        /// passed to the service, and nothing is returned.
        /// </summary>
        public void UpdateDeviceAutomaticWeighingConfigurationChangedFlag(IDeviceAutomaticWeighingConfiguration deviceAutomaticWeighingConfiguration)
        {
            var deviceAutomaticWeighingConfigurationService = _proxyFactory.CreateProxy<IDeviceAutomaticWeighingConfigurationService>();
            deviceAutomaticWeighingConfigurationService.Call(x => x.UpdateDeviceAutomaticWeighingConfigurationChangedFlag(deviceAutomaticWeighingConfiguration.ToDataEntity(_proxyFactory, false)));
        }

        #endregion
    }
}
