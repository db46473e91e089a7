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
    /// Process used to download Instrument Types.
    /// </summary>
	internal class InstrumentTypeDownloadProcess : DataProcessBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InstrumentTypeDownloadProcess"/> class.
		/// </summary>
		public InstrumentTypeDownloadProcess() : base(ServiceLifeStyle.Reuse)
		{
		}

		/// <summary>
		/// Gets the Message to be displayed to user in the UI.
		/// </summary>
		public override string MessageKey
		{
			get { return TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + ' ' + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		/// <summary>
		/// Gets the type of process that this object handles.
		/// </summary>
		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.InstrumentTypeDownload; }
		}

		/// <summary>
		/// Gets list of process dependencies.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies
		{
            get { return new List<ProcessTypes> { ProcessTypes.AssignmentDownload }; }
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
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			UpdatedDatabase = true;
			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + ' ' + count + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + "(s)");

			var serviceClient = InitializeServiceClient<IInstrumentTypeService>();
			try
			{
				// Create the process to access the data update tracking data.
				IDataUpdateTracking lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
					.Call(x => x.GetByTypeAndServiceTool("InstrumentType", null)).FirstOrDefault();

				var current = 0;
				var results = 1;
				// With no tracking row yet, the download starts from sequence 0, which requests
				// everything.
				var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

				// The loop stops when a batch comes back empty, when a batch is smaller than
				// BatchDownloadSize (the server has nothing more), or when the connection drops.
				// count only gates entry; it is never decremented, so the number of rows fetched
				// is decided by the server.
				while (results > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					// sequenceNumber is passed by ref so the next request starts after the highest
					// sequence number of the batch just saved.
					results = this.Get(current, count, ref sequenceNumber, serviceClient);
					current += results;

					// Example: with a batch size of 100, a batch of 100 asks again and a batch of
					// 37 ends the loop without a further empty request.
					if (results < BatchDownloadSize) { break; }
				}

				// A lost connection is reported as an error even when some batches were already
				// committed; those batches stay saved and the stored sequence number lets the next
				// sync resume after them.
				if (ServiceAccess.ConnectionLost)
				{
					OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
				else
				{
					OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
				}
			}
			catch (Exception e)
			{
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + ' ' + TranslationDictionary.GetText("SYNC_DOWNLOADING") + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + 's', e, true);
				// Rethrown after reporting so the caller also sees the failure; batches committed
				// before the failure are kept.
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
			IList<InstrumentType> results = service.GetInstrumentTypes(sequenceNumber, BatchDownloadSize);

			// Check to see if there were any results of the service call.
			if (results.Any())
			{
				// Save the results.
				this.SaveInstrumentTypes(results);

				// Get the largest sequence number of the group.
				sequenceNumber = results.Max(x => x.SequenceNumber);

				// Update current download count.
				current += results.Count;

				this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + ' ' + current + '/' + totalCount + ' ' + TranslationDictionary.GetText("SYNC_INSTRUMENTTYPE") + "(s)");
			}

			return results.Count;
		}

		/// <summary>
		/// Save the data objects received from the service.
		/// </summary>
		/// <param name="instrumentTypees">Results of the service call we need to save.</param>
		private void SaveInstrumentTypes(IEnumerable<InstrumentType> instrumentTypees)
		{
            var tranProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var instrumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();
			var dataUpdateTracking = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

			try
			{
				var lastSequenceNumber = 0;

				// Each batch is one transaction, so its rows and the stored sequence number are
				// committed together or rolled back together.
				tranProcess.Call(x => x.BeginTransaction());

				foreach (InstrumentType instrumentType in instrumentTypees)
				{
					        // This InstrumentType was deleted on the server.
					        if (instrumentType.Deleted)
					        {
						        instrumentTypeProcess.Call(x => x.DeleteInstrumentType(instrumentType.Code));
					        }
					        else
					        {
						        instrumentTypeProcess.Call(x => x.AddUpdateInstrumentTypeDownload(instrumentType.Code));
					        }
					
					// This keeps the sequence number of the last item in enumeration order, while
					// Get resumes from the maximum; these agree only if the server returns items
					// in ascending sequence order.
					lastSequenceNumber = instrumentType.SequenceNumber;
				}

				// The tracking row is created on the first download of this data type and reused
				// afterwards, so there is one row per type.
				IDataUpdateTracking lastSequenceUpdate = dataUpdateTracking.Call(x => x.GetByTypeAndServiceTool("InstrumentType", null)).FirstOrDefault() ?? dataUpdateTracking.Call(x => x.InitializeDataUpdateTracking());
				lastSequenceUpdate.DataType = "InstrumentType";
				lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

				dataUpdateTracking.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				tranProcess.Call(x => x.Commit());
			}
			catch
			{
				// On any failure the whole batch is undone, including the sequence update, so the
				// same batch is requested again on the next sync.
				tranProcess.Call(x => x.Rollback());
				throw;
			}
		}
	}
}
