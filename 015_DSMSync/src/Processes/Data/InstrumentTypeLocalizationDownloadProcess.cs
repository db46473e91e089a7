using BELDAVIK.WPF.Core.Common;

using DSMApplication.Service.Utilities;

using DSMUtilities;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// This class is responsible for the downloading of InstrumentType localizations from the server. For example en-US text for a InstrumentType.
    /// </summary>
	internal class InstrumentTypeLocalizationDownloadProcess : DataProcessBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InstrumentTypeLocalizationDownloadProcess"/> class.
		/// </summary>
		public InstrumentTypeLocalizationDownloadProcess() : base(ServiceLifeStyle.Reuse)
		{
		}

		/// <summary>
		/// Gets the Message to be displayed to user in the UI.
		/// </summary>
		public override string MessageKey
		{
			get { return TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + ' ' + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		/// <summary>
		/// Gets the type of process that this object handles.
		/// </summary>
		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.InstrumentTypeLocalizationDownload; }
		}

		/// <summary>
		/// Gets list of process dependencies.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies
		{
            // Languages and instrument types must already be local, because each localization
            // refers to both by code.
            get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.InstrumentTypeDownload }; }
		}

		/// <summary>
		/// Performs the actions defined by the process. This is usually the download process.
		/// </summary>
		/// <param name="count"> Number of entities that will be processed or synchronized during current action.</param>
		public override void Start(int count)
		{
			UpdatedDatabase = false;

			// If there are no records to be downloaded.
			if (count == 0)
			{
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			UpdatedDatabase = true;
			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + ' ' + count + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + "(s)");

			var serviceClient = InitializeServiceClient<IInstrumentTypeService>();
			try
			{
				// Create the process to access the data update tracking data.
				IDataUpdateTracking lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
					.Call(x => x.GetByTypeAndServiceTool("InstrumentTypeLocalization", null)).FirstOrDefault();

				var current = 0;
				var results = 1;
				// Resumes after the last stored localization sequence number, or from 0 when none
				// is stored.
				var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

				while (results > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					results = this.Get(current, count, ref sequenceNumber, serviceClient);
					current += results;

					// Stops on a short batch: fewer than BatchDownloadSize rows means the server
					// has no more.
					if (results < BatchDownloadSize) { break; }
				}

				// Batches committed before the connection dropped remain saved; the next sync
				// continues from the stored sequence number.
				if (ServiceAccess.ConnectionLost)
				{
					OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
				else
				{
					OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
				}
			}
			catch (Exception e)
			{
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + ' ' + TranslationDictionary.GetText("SYNC_DOWNLOADING") + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + 's', e, true);
				// Rethrown after reporting so the process runner also sees the failure.
				throw;
			}
		}

		/// <summary>
		/// Gets the service data and saves it.
		/// </summary>
		/// <param name="current">Current download count (a download may occur in multiple requests).</param>
		/// <param name="totalCount">Total count for the entire download operation.</param>
        /// <param name="sequenceNumber">Current sequence number.</param>
        /// <param name="service">The service client.</param>
		/// <returns>Count value of results in batch.</returns>
		private int Get(int current, int totalCount, ref int sequenceNumber, IInstrumentTypeService service)
		{
			// Get the data.
			IList<InstrumentTypeLocalization> results = service.GetInstrumentTypeLocalizations(sequenceNumber, BatchDownloadSize);

			// Check to see if there were any results of the service call.
			if (results.Any())
			{
				// Save the results.
				this.SaveInstrumentTypeLocalizations(results);

				// Get the largest sequence number of the group.
				sequenceNumber = results.Max(x => x.SequenceNumber);

				// Update current download count.
				current += results.Count;

				this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + ' ' + current + '/' + totalCount + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPELOCALIZATION") + "(s)");
			}

			return results.Count;
		}

		/// <summary>
		/// Save the data objects received from the service.
		/// </summary>
		/// <param name="instrumentTypeLocalizations">Results of the service call we need to save.</param>
		private void SaveInstrumentTypeLocalizations(IEnumerable<InstrumentTypeLocalization> instrumentTypeLocalizations)
		{
			var tranProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var instrumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();
			var dataUpdateTracking = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

			try
			{
				var lastSequenceNumber = 0;

				// Rows and the sequence number of one batch are committed or rolled back together.
				tranProcess.Call(x => x.BeginTransaction());

				foreach (InstrumentTypeLocalization instrumentTypeLocalization in instrumentTypeLocalizations)
				{
				    // The tuple order is language code, description, instrument type code; the
				    // receiving process reads it by position, so the order must not change.
				    Tuple<string,string,string> clientInstrumentTypeLocalization = new Tuple<string, string, string>(instrumentTypeLocalization.ThreeLetterLanguageCode, instrumentTypeLocalization.Description, instrumentTypeLocalization.InstrumentType);
					instrumentTypeProcess.Call(x => x.AddUpdateInstrumentTypeLocalizationDownload(clientInstrumentTypeLocalization));
					// Last item in enumeration order; this matches the maximum used by Get only if
					// the server sends the items in ascending sequence order.
					lastSequenceNumber = instrumentTypeLocalization.SequenceNumber;
				}

				// Uses its own tracking key, separate from the one used by instrument types, so
				// the two downloads advance independently.
				IDataUpdateTracking lastSequenceUpdate = dataUpdateTracking.Call(x => x.GetByTypeAndServiceTool("InstrumentTypeLocalization", null)).FirstOrDefault() ?? dataUpdateTracking.Call(x => x.InitializeDataUpdateTracking());
				lastSequenceUpdate.DataType = "InstrumentTypeLocalization";
				lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

				dataUpdateTracking.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				tranProcess.Call(x => x.Commit());
			}
			catch
			{
				// A failed batch is rolled back as a whole, sequence number included, and is
				// fetched again next time.
				tranProcess.Call(x => x.Rollback());
				throw;
			}
		}
	}
}
