/*
 * Reads and writes application settings by passing each request to an IApplicationSettingService
 * proxy and converting between data-layer and business entities. Every method that uses the
 * service works in the same order: open the session, create a fresh proxy, make one call,
 * translate the result, then close the session in a finally block. Because of that block, the
 * session is released even when the call or the translation throws. InitializeApplicationSetting
 * is the only member that uses neither the session nor the proxy.
 */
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
	/// Application setting process
	/// </summary>
	internal class ApplicationSettingProcess : IApplicationSettingProcess
	{
		/// <summary>
		/// Each method uses this to create a new proxy, and no proxy is kept between calls.
		/// </summary>
		readonly IProxyFactory _proxyFactory;
		/// <summary>
		/// Shared by all methods, and each opening is paired with a closing in the same method's
		/// finally block.
		/// </summary>
		readonly IExtendedSessionProcess _sessionProcess;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="proxyFactory">Proxy factory</param>
		/// <param name="sessionProcess">Session process</param>
		public ApplicationSettingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		/// <inheritdoc />
		public IApplicationSetting InitializeApplicationSetting()
		{
			// Returns a new, unsaved entity without opening a session.
			return new ApplicationSetting();
		}

		/// <inheritdoc />
		public IList<IApplicationSetting> GetAllApplicationSettings()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				var applicationSettings = proxy.Call(x => x.GetAllApplicationSettings());

				// Translation runs before the finally block, so the session is still open while
				// the results are converted.
				return applicationSettings.Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				// The business identifier is retyped to the data-contract entity type before it is
				// sent to the service.
				var applicationSetting = proxy.Call(x => x.GetApplicationSetting(id.ToType<Data.Contracts.Entities.IApplicationSetting>()));

				return applicationSetting.ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				var applicationSetting = proxy.Call(x => x.GetApplicationSetting(isTechnicianSpecific, application, key1, key2));

				return applicationSetting.ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IList<IApplicationSetting> GetChangedApplicationSettings()
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				var applicationSettings = proxy.Call(x => x.GetChangedApplicationSettings());

				return applicationSettings.Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public long AddUpdateApplicationSettingDownload(ApplicationSettingContract download)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				// The contract is passed on without translation, and the service's long result is
				// returned as it is.
				return proxy.Call(x => x.AddUpdateApplicationSettingDownload(download));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <inheritdoc />
		public IApplicationSetting AddUpdateApplicationSetting(IApplicationSetting setting)
		{
			try
			{
				_sessionProcess.OpenSession();

				var proxy = _proxyFactory.CreateProxy<IApplicationSettingService>();
				// The id returned by the service is written back onto the caller's entity. That
				// same instance is then returned, not a fresh copy read from the service.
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
