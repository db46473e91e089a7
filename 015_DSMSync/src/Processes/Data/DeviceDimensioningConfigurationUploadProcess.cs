/*
 * Uploads locally changed device dimensioning configurations to the server in batches. Start asks
 * a local process for the changed records, translates each one to a service entity and collects it
 * in a reusable list, calling Send whenever the list reaches BatchUploadSize. Send pushes the
 * batch, advances the running total, reports progress and empties the list for the next batch.
 * After the loop, the partial batch still waiting is sent only if the connection is still up;
 * otherwise an error is reported and those items are not sent. Any exception is reported through
 * OnError and then rethrown.
 */
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;

namespace DSMSync.Processes.Data
{
	public class DeviceDimensioningConfigurationUploadProcess : DataProcessBase
	{
		private readonly ILogger _logger;

		#region Constructors

		/// <summary>
		/// Passes ServiceLifeStyle.Recreate to the base class and keeps the logger for the device
		/// id checks during upload.
		/// </summary>
		public DeviceDimensioningConfigurationUploadProcess(ILogger logger)
			: base(ServiceLifeStyle.Recreate)
		{
			_logger = logger;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		///     Gets the message key for this process.
		/// </summary>
		/// <value>The message.</value>
		public override string MessageKey
		{
			get
			{
				return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOAD");
			}
		}

		public override ProcessTypes ProcessType
		{
			get
			{
				return ProcessTypes.DeviceDimensioningConfigurationUpload;
			}
		}

		protected override IList<ProcessTypes> ProcessDependencies
		{
			// Lists DeviceDownload as the one process type this upload depends on.
			get { return new List<ProcessTypes> { ProcessTypes.DeviceDownload }; }
		}

		#endregion Properties

		#region Methods

		public override void Start(int count)
		{
			// A zero count completes at once without creating a service client or reading any
			// records.
			if (count == 0)
			{
				OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "s " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"));
				return;
			}

			OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s)");

			var deviceDimensioningConfigurationService = InitializeServiceClient<IDeviceDimensioningConfigurationService>();
			try
			{
				// The records to send come from this call, not from count, which only feeds the
				// start and progress messages, so the two can disagree.
				var deviceDimensioningConfigurations = Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>().Call(x => x.GetChangedDeviceDimensioningConfigurations());

				var current = 0;
				var itemsToSend = new List<DeviceDimensioningConfiguration>();
				foreach (var deviceDimensioningConfiguration in deviceDimensioningConfigurations)
				{
					// Checked before each item, so a lost connection stops collecting and leaves
					// the rest of the records unsent.
					if (ServiceAccess.ConnectionLost) break;
					// Both checks only receive the id, the whole list and the logger; the item is
					// translated and queued whatever they find.
					DeviceIdLogger.LogIfNull(deviceDimensioningConfiguration.DeviceId, deviceDimensioningConfigurations, _logger);
					DeviceIdLogger.LogIfNotExist(deviceDimensioningConfiguration.DeviceId, deviceDimensioningConfigurations, _logger);
					var serviceEntity = DeviceDimensioningConfigurationTranslations.ToServiceEntity(deviceDimensioningConfiguration);
					itemsToSend.Add(serviceEntity);
					// If BatchUploadSize were 50, 120 records would be sent as 50 and 50 inside
					// the loop, leaving 20 for the final Send.
					if (itemsToSend.Count >= BatchUploadSize) current = Send(current, count, itemsToSend, deviceDimensioningConfigurationService);
				}

				if (ServiceAccess.ConnectionLost)
				{
					OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
				}
				else
				{
					Send(current, count, itemsToSend, deviceDimensioningConfigurationService);
					// The completion message counts the records fetched, not the count argument.
					OnCompleted(deviceDimensioningConfigurations.Count + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s) " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED"));
				}
			}
			catch (Exception exception)
			{
				OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "s", exception);
				throw;
			}
		}

		/// <summary>
		/// current is passed by value, so callers must keep the returned total to carry progress
		/// across batches.
		/// </summary>
		private int Send(int current, int totalCount, List<DeviceDimensioningConfiguration> itemsToSend, IDeviceDimensioningConfigurationService service)
		{
			// Sent before the total is advanced or the list cleared, so if this call throws,
			// progress is not advanced and the batch stays in the list.
			service.SendDeviceDimensioningConfigurations(itemsToSend);
			current += itemsToSend.Count;
			OnProgress(current, totalCount, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s)");
			itemsToSend.Clear();
			return current;
		}

		#endregion Methods
	}
}
