/*
 * Reads and writes device weighing configurations through the remote
 * IDeviceWeighingConfigurationService. DeviceWeighingConfigurationTranslations converts between
 * business and data entities on the way in and out. Most service calls are wrapped in OpenSession
 * and CloseSession on the shared session process, with CloseSession in a finally block so it runs
 * even when the call throws. The download, changed-flag and bulk-load calls go to the service
 * without that wrapping. ApplyModelWeighingConfiguration works only in memory, copying a model's
 * values onto a device configuration.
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
	internal class DeviceWeighingConfigurationProcess : IDeviceWeighingConfigurationProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		/// <summary>
		/// Shared with the other process classes; the open/close pairs below rely on it to tell the
		/// service which session is meant.
		/// </summary>
		private readonly IExtendedSessionProcess _sessionProcess;

		#endregion

		#region Constructors

		public DeviceWeighingConfigurationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}

		#endregion

		#region IDeviceWeighingConfigurationProcess Members

		/// <summary>
		/// Builds a new empty entity locally, with no session or service call.
		/// </summary>
		public IDeviceWeighingConfiguration InitializeDeviceWeighingConfiguration()
		{
			return new DeviceWeighingConfiguration();
		}

		public IDeviceWeighingConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber,
			string serialNumber)
		{
			// Every session-wrapped method follows this shape: open, make one service call, and
			// close in finally so a failed call still ends the session.
			try
			{
				_sessionProcess.OpenSession();

				return
					DeviceWeighingConfigurationTranslations.ToBusinessEntity(
						_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
							.Call(x => x.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber)));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IDeviceWeighingConfiguration GetDeviceWeighingConfigurationByDevice(Identifier<IDevice> deviceId)
		{
			try
			{
				_sessionProcess.OpenSession();

				// The business identifier is converted to a data-layer device identifier with
				// ToType before it is sent.
				return
					DeviceWeighingConfigurationTranslations.ToBusinessEntity(
						_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
							.Call(x => x.GetDeviceWeighingConfigurationByDevice(deviceId.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice>())));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IDeviceWeighingConfiguration AddUpdateDeviceWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration,
			bool loadAll)
		{
			try
			{
				_sessionProcess.OpenSession();

				// loadAll is passed to ToDataEntity. The entity handed back is translated from the
				// service's result, not taken from the argument.
				return
					DeviceWeighingConfigurationTranslations.ToBusinessEntity(
						_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
							.Call(x => x.AddUpdateDeviceWeighingConfiguration(DeviceWeighingConfigurationTranslations.ToDataEntity(deviceWeighingConfiguration,
								loadAll))));
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// Sends the contract to the service unchanged, without opening a session, and returns the
		/// long value the service gives back.
		/// </summary>
		public long AddUpdateDeviceWeighingConfigurationDownload(DeviceWeighingConfigurationContract deviceWeighingConfigurationDownload)
		{
			return
				_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
					.Call(x => x.AddUpdateDeviceWeighingConfigurationDownload(deviceWeighingConfigurationDownload));
		}

		/// <summary>
		/// Scalar fields are copied by value. For Class, RangeType and UnitOfMeasure only the Id
		/// inside each existing EntityId is overwritten, so those objects must already exist on the
		/// device configuration. Nothing is saved here; the caller must persist the result with
		/// AddUpdateDeviceWeighingConfiguration.
		/// </summary>
		public void ApplyModelWeighingConfiguration(IDeviceWeighingConfiguration deviceWeighingConfiguration, IModelWeighingConfiguration modelWeighingConfiguration)
		{
			deviceWeighingConfiguration.Capacity1 = modelWeighingConfiguration.Capacity1;
			deviceWeighingConfiguration.Capacity2 = modelWeighingConfiguration.Capacity2;
			deviceWeighingConfiguration.Capacity3 = modelWeighingConfiguration.Capacity3;
			deviceWeighingConfiguration.Capacity4 = modelWeighingConfiguration.Capacity4;
			deviceWeighingConfiguration.D1 = modelWeighingConfiguration.D1;
			deviceWeighingConfiguration.D2 = modelWeighingConfiguration.D2;
			deviceWeighingConfiguration.D3 = modelWeighingConfiguration.D3;
			deviceWeighingConfiguration.D4 = modelWeighingConfiguration.D4;
			deviceWeighingConfiguration.E1 = modelWeighingConfiguration.E1;
			deviceWeighingConfiguration.E2 = modelWeighingConfiguration.E2;
			deviceWeighingConfiguration.E3 = modelWeighingConfiguration.E3;
			deviceWeighingConfiguration.E4 = modelWeighingConfiguration.E4;
			deviceWeighingConfiguration.Class.EntityId.Id = modelWeighingConfiguration.Class.EntityId.Id;
			deviceWeighingConfiguration.RangeType.EntityId.Id = modelWeighingConfiguration.RangeType.EntityId.Id;
			deviceWeighingConfiguration.UnitOfMeasure.EntityId.Id = modelWeighingConfiguration.UnitOfMeasure.EntityId.Id;
		}

		public bool GetChangedDeviceWeighingConfigurationsExist()
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>().Call(x => x.GetChangedDeviceWeighingConfigurationsExist());
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IList<IDeviceWeighingConfiguration> GetChangedDeviceWeighingConfigurations()
		{
			try
			{
				_sessionProcess.OpenSession();

				// ToList forces the lazy Select to run inside the try, so every entity is
				// translated before the finally block closes the session.
				return _proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
					.Call(x => x.GetChangedDeviceWeighingConfigurations())
					.Select(x => DeviceWeighingConfigurationTranslations.ToBusinessEntity(x))
					.ToList<IDeviceWeighingConfiguration>();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void UpdateDeviceWeighingConfigurationChangedFlag(IDeviceWeighingConfiguration deviceWeighingConfiguration)
		{
			// No session is opened, and loadAll is false for the conversion.
			_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
				.Call(x => x.UpdateDeviceWeighingConfigurationChangedFlag(DeviceWeighingConfigurationTranslations.ToDataEntity(deviceWeighingConfiguration, false)));
		}

		public void BulkLoadDeviceWeighingConfigurationsFromFile(string path)
		{
			// The path is passed through to the service as given.
			_proxyFactory.CreateProxy<IDeviceWeighingConfigurationService>()
				.Call(x => x.BulkLoadDeviceWeighingConfigurationsFromFile(path));
		}

		#endregion
	}
}
