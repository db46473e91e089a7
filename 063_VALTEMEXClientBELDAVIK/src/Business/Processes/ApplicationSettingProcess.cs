/*
 * Wraps the remote application setting service for the business layer. Each method bracketed by
 * OpenSession and CloseSession creates a new proxy, calls one operation and maps the results with
 * the translation extensions; CloseSession sits in a finally block so it runs even when the call
 * throws. InitializeApplicationSetting only constructs an empty entity and never contacts the
 * service. AddUpdateApplicationSetting sends a translated copy of the caller's entity, then writes
 * the returned id back into that same entity.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ApplicationSettingProcess : IApplicationSettingProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ApplicationSettingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds a new, unsaved entity locally; no session is opened and no service call is made.
        /// </summary>
        public IApplicationSetting InitializeApplicationSetting()
        {
            return new Entities.ApplicationSetting();
        }

        public IList<IApplicationSetting> GetAllApplicationSettings()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces the mapping to finish before the finally block closes the session.
                return _proxyFactory.CreateProxy<IApplicationSettingService>().
                    Call(x => x.GetAllApplicationSettings()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IApplicationSettingService>().
                    Call(x => x.GetApplicationSetting(id.ToType<Data.Contracts.Entities.IApplicationSetting>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Finds one setting by a composite key: technician flag, application, and two key strings,
        /// all passed to the service unchanged.
        /// </summary>
        public IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IApplicationSettingService>().
                    Call(x => x.GetApplicationSetting(isTechnicianSpecific, application, key1, key2)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Same session bracket and eager ToList as GetAllApplicationSettings; which settings count
        /// as changed is decided by the service.
        /// </summary>
        public IList<IApplicationSetting> GetChangedApplicationSettings()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IApplicationSettingService>().
                    Call(x => x.GetChangedApplicationSettings()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The contract object is forwarded as is and the service's long result is returned
        /// unchanged.
        /// </summary>
        public long AddUpdateApplicationSettingDownload(ApplicationSettingContract download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IApplicationSettingService>().
                    Call(x => x.AddUpdateApplicationSettingDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the very instance it received, not a new copy; a caller holding that reference
        /// sees the new id.
        /// </summary>
        public IApplicationSetting AddUpdateApplicationSetting(IApplicationSetting setting)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
                // The service gets a translated data entity, and its return value becomes the id;
                // for example, if it returns 42, setting.EntityId.Id becomes 42.
                setting.EntityId.Id = proxy.Call(x => x.AddUpdateApplicationSetting(setting.ToDataEntity()));
                return setting;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
