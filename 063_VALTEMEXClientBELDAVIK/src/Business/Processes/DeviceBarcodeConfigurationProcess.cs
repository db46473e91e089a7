/*
 * Gives the business layer access to device barcode configurations. It covers listing and lookup
 * by id, customer location and serial number, or device, plus a download add/update. It also
 * offers a check for and list of changed configurations, an update of a configuration's changed
 * flag, bulk loading from a file path, and create-or-update. Apart from
 * InitializeDeviceBarcodeConfiguration, every method opens the session inside a try, creates a
 * fresh IDeviceBarcodeConfigurationService proxy, makes one call through Call, and closes the
 * session in finally. Business entities go in through ToDataEntity and come back through
 * ToBusinessEntity.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class DeviceBarcodeConfigurationProcess : IDeviceBarcodeConfigurationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// All methods that call the service share this session process;
        /// InitializeDeviceBarcodeConfiguration is the only method that does not use it.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public DeviceBarcodeConfigurationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region Administration Objects

        public IList<IDeviceBarcodeConfiguration> GetAllDeviceBarcodeConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList converts every returned configuration while the session is still open, so
                // the caller gets a materialized list.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.GetAllDeviceBarcodeConfigurations()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region Administration Support

        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfiguration(Identifier<IDeviceBarcodeConfiguration> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The identifier is retyped to the data IDeviceBarcodeConfiguration before the
                // call, and the single returned entity is translated back.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.GetDeviceBarcodeConfiguration(id.ToType<DataEntities.IDeviceBarcodeConfiguration>())).
                        ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region Client Side Downloads

        public IDeviceBarcodeConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(
            string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Both numbers reach the service exactly as given; this method neither checks nor
                // trims them.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x =>
                        x.GetConfigurationByCustomerLocationNumberAndSerialNumber(
                            customerLocationNumber,
                            serialNumber)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDeviceBarcodeConfiguration GetDeviceBarcodeConfigurationByDevice(long deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The lookup uses the raw long device id rather than an Identifier.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.GetDeviceBarcodeConfigurationByDevice(deviceId)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The parameter is the contract type from the client contracts namespace, not a business
        /// entity. It goes to the service without translation, and the long result is returned as
        /// is.
        /// </summary>
        public long AddUpdateDeviceBarcodeConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.DeviceBarcodeConfigurationContract configuration)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.AddUpdateDeviceBarcodeConfigurationDownload(configuration));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region Web Service Methods

        public bool GetChangedDeviceBarcodeConfigurationsExist()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The service's bool is returned directly, and no entities are loaded or
                // translated here.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.GetChangedDeviceBarcodeConfigurationsExist());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDeviceBarcodeConfiguration> GetChangedDeviceBarcodeConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The Select inside the Call lambda is deferred, so each item is translated only
                // when the outer ToList enumerates it. That still happens inside the try, before
                // the finally block closes the session.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x => x.GetChangedDeviceBarcodeConfigurations().Select(y => y.ToBusinessEntity())).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void UpdateDeviceBarcodeConfigurationChangedFlag(
            IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business entity is converted with ToDataEntity before it is sent, and
                // nothing is returned to the caller.
                _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                    x =>
                    x.UpdateDeviceBarcodeConfigurationChangedFlag(
                        deviceBarcodeConfiguration.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region Update Methods

        public void BulkLoadDeviceBarcodeConfigurationsFromFile(string path)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Only the path string is passed to the service; this method opens no file itself.
                _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                    x => x.BulkLoadDeviceBarcodeConfigurationsFromFile(path));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDeviceBarcodeConfiguration InitializeDeviceBarcodeConfiguration()
        {
            // The object is created locally with no session or service call; it can then be filled
            // in and passed to AddUpdateDeviceBarcodeConfiguration.
            return new DeviceBarcodeConfiguration();
        }

        public IDeviceBarcodeConfiguration AddUpdateDeviceBarcodeConfiguration(
            IDeviceBarcodeConfiguration deviceBarcodeConfiguration)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The configuration makes a round trip: it is translated to a data entity for the
                // service, and the entity the service returns is translated back. The caller
                // therefore receives an object built from the service's reply, not the instance
                // passed in.
                return
                    _proxyFactory.CreateProxy<IDeviceBarcodeConfigurationService>().Call(
                        x =>
                        x.AddUpdateDeviceBarcodeConfiguration(deviceBarcodeConfiguration.ToDataEntity())).
                        ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion
    }
}
