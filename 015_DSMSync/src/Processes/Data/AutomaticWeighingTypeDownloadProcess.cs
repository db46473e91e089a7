/*
 * Downloads automatic weighing types from the server in batches and applies them to the local
 * store, resuming from a sequence number held in a data update tracking record. Start reads the
 * stored sequence number, then calls Get repeatedly. Get fetches the batch after that number,
 * passes it to SaveAutomaticWeighingTypes and moves the number forward by reference. Each batch is
 * saved in its own transaction together with the updated tracking record, so the stored position
 * moves only when that batch's changes commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
	internal class AutomaticWeighingTypeDownloadProcess : DataProcessBase 
	{
		public AutomaticWeighingTypeDownloadProcess() : base(ServiceLifeStyle.NoCache)
		{
		}

		public override string MessageKey
		{
			get { return TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.AutomaticWeighingTypeDownload; }
		}


		public override void Start(int count)
		{
			// UpdatedDatabase stays false on the zero-count path and becomes true only once a
			// download actually begins.
			UpdatedDatabase = false;
			if (count == 0)
			{
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + 
						TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") +
						"s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			UpdatedDatabase = true;
			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + 
				count.ToString() + " " + TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") + "(s)");

			var service = InitializeServiceClient<IAutomaticWeighingTypeService>();

			try
			{
				var lastSequenceUpdate =
					            DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
					                .Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.AutomaticWeighingType, null))
					                .FirstOrDefault();

				var totalCurrent = 0;
				// Starts at 1 only so the loop condition lets the first request through.
				var requested = 1;
				// Without a tracking record the first request asks for items after sequence 0.
				var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

				// The loop ends on a lost connection, an empty batch, or a batch shorter than
				// BatchDownloadSize. Example with a batch size of 100 and count 250: batches of
				// 100, 100 and 50 arrive, the 50 is short, and the loop ends with totalCurrent
				// 250.
				while (requested > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					requested = Get(totalCurrent, count, ref sequenceNumber, service);
					totalCurrent += requested;

					if (requested < BatchDownloadSize)
					{
						break;
					}
				}

				// A lost connection ends the loop without an exception, so it is reported here as
				// an error instead of a completion.
				if (ServiceAccess.ConnectionLost)
				{
					OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
				}
				else
				{
					OnCompleted(totalCurrent + " " + TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") +
							"(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
				}
			}
			catch (Exception ex)
			{
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + 
						TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
						TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") + "s", ex);

				// Rethrown after reporting so the caller still receives the failure.
				throw;
			}
		}

		private int Get(int current, int totalCount, ref int sequenceNumber, IAutomaticWeighingTypeService service)
		{
			var automaticWeighingTypes = service.GetAutomaticWeighingTypes(sequenceNumber, BatchDownloadSize);
			if (automaticWeighingTypes.Any())
			{
				SaveAutomaticWeighingTypes(automaticWeighingTypes);
				// Taking the batch's highest sequence number makes the next request continue after
				// it.
				sequenceNumber = automaticWeighingTypes.Max(x => x.SequenceNumber);
				// current is a local copy, so this sum only feeds the progress text; Start adds
				// the returned count itself.
				current +=  automaticWeighingTypes.Count;
				OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " +
					current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_AUTOMATICWEIGHINGTYPE") + "(s)");
			}

			// Zero means nothing came after sequenceNumber, which stops Start's loop.
			return automaticWeighingTypes.Count;
		}

		private void SaveAutomaticWeighingTypes(IEnumerable<AutomaticWeighingType> automaticWeighingTypes)
		{
			var transactionProccess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var automaticWeighingTypesProccess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAutomaticWeighingTypeProcess>();
			var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			try
			{
				var lastSequenceNumber = 0;
				// The item changes and the tracking update share one transaction, and any failure
				// below rolls back both.
				transactionProccess.Call(x => x.BeginTransaction());

				//Update or Delete automaticWeighingTypes
				foreach (var automaticWeighingType in automaticWeighingTypes)
				{
					// Deleted items are removed by Code; every other item is added or updated by
					// Code alone.
					if (automaticWeighingType.Deleted)
					{
						automaticWeighingTypesProccess.Call(x => x.DeleteAutomaticWeighingType(automaticWeighingType.Code));
					}
					else
					{
						automaticWeighingTypesProccess.Call(x => x.AddUpdateAutomaticWeighingTypeDownload(automaticWeighingType.Code));
					}
					// Ends up as the sequence number of the last item in the batch's order.
					lastSequenceNumber = automaticWeighingType.SequenceNumber;
				}

				//Update LastChanged
				var lastSequenceUpdate =
					dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.AutomaticWeighingType, null))
						.FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

				// Setting the type lets a freshly initialized record be found by the type lookup
				// on the next run.
				lastSequenceUpdate.DataType = DataUpdateTrackingType.AutomaticWeighingType;
				lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

				dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				transactionProccess.Call(x => x.Commit());
			}
			catch
			{
				// Rolls back, then rethrows so Get and Start's catch receive the error.
				transactionProccess.Call(x => x.Rollback());
				throw;
			}
		}
	}
}
