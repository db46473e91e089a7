/*
 * Downloads dimensioner types from the server in pages ordered by sequence number and applies them
 * to the local store. Start reads the last stored sequence number for this data type from update
 * tracking, starting at 0 when none exists. It then calls Get repeatedly; Get fetches up to
 * BatchDownloadSize records for that sequence number, saves them and moves the sequence number
 * forward through its ref parameter. SaveDimensionerTypes applies deletions or add-or-updates and
 * writes the new tracking sequence in one transaction, and rolls it back on any failure. As a
 * result, the stored data and the stored resume point change together.
 */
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
	internal class DimensionerTypeDownloadProcess : DataProcessBase
	{
		#region Properties

		public override string MessageKey => BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD");

		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.DimensionerTypeDownload; }
		}

		#endregion Properties

		#region Methods

		public override void Start(int count)
		{
			// Cleared first so an early return for zero count reports that nothing was written.
			UpdatedDatabase = false;

			if (count == 0)
			{
				OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + "s " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
				return;
			}

			UpdatedDatabase = true;
			OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + "(s)");

			var dimensionerTypeService = InitializeServiceClient<IDimensionerTypeService>();
			try
			{
				var lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.DimensionerType, null)).FirstOrDefault();
				var current = 0;
				// Starts at 1 only so the while condition lets the first request through.
				var itemsRetrieved = 1;
				var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
				// count > 0 also stops a negative count, which gets past the zero check above.
				while (itemsRetrieved > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					itemsRetrieved = Get(current, count, ref sequenceNumber, dimensionerTypeService);
					current += itemsRetrieved;
					// A short page ends the loop without another request. With a batch size of
					// 100, receiving 37 stops here, while a full page of 100 leads to one more
					// request that may return nothing.
					if (itemsRetrieved < BatchDownloadSize) break;
				}

				if (ServiceAccess.ConnectionLost)
				{
					OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
				}
				else
				{
					// Reports current, the number of records actually received, rather than the
					// requested count.
					OnCompleted(current + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + "(s) " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
				}
			}
			catch (Exception exception)
			{
				OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + "s", exception);
				throw;
			}
		}

		/// <summary>
		/// current is only used for the progress message; Start adds the returned page size to its
		/// own total.
		/// </summary>
		private int Get(int current, int totalCount, ref int sequenceNumber, IDimensionerTypeService service)
		{
			var dimensionerTypes = service.GetDimensionerTypes(sequenceNumber, BatchDownloadSize);
			if (dimensionerTypes.Any())
			{
				SaveDimensionerTypes(dimensionerTypes);
				// The next request uses the highest sequence number in this page.
				sequenceNumber = dimensionerTypes.Max(x => x.SequenceNumber);
				current += dimensionerTypes.Count;
				OnProgress(current, totalCount, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DIMENSIONERTYPE") + "(s)");
			}

			return dimensionerTypes.Count;
		}

		/// <summary>
		/// Every change in the page goes through the transaction, dimensioner type and tracking
		/// proxies created here.
		/// </summary>
		private void SaveDimensionerTypes(IEnumerable<DimensionerType> dimensionerTypes)
		{
			var transactionProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var dimensionerTypeProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<IDimensionerTypeProcess>();
			var dataUpdateTrackingProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			try
			{
				var sequenceNumber = 0;
				// Opened before any write so the changes and the tracking update commit or roll
				// back as a unit.
				transactionProcessWrapperProxy.Call(x => x.BeginTransaction());

				foreach (var dimensionerType in dimensionerTypes)
				{
					// Deleted records are removed by their Type; all others are added or updated
					// using only the Type value.
					if (dimensionerType.Deleted)
					{
						dimensionerTypeProcessWrapperProxy.Call(x => x.DeleteDimensionerType(dimensionerType.Type));
					}
					else
					{
						dimensionerTypeProcessWrapperProxy.Call(x => x.AddUpdateDimensionerTypeDownload(dimensionerType.Type));
					}

					// After the loop this holds the sequence number of the last record in
					// iteration order, and that value is what the tracking row stores.
					sequenceNumber = dimensionerType.SequenceNumber;
				}

				// Reuses the stored tracking row for this data type, or creates one when none
				// exists yet; DataType is then set explicitly so a new row is labelled correctly.
				var lastSequenceUpdate = dataUpdateTrackingProcessWrapperProxy.Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.DimensionerType, null)).FirstOrDefault() ?? dataUpdateTrackingProcessWrapperProxy.Call(x => x.InitializeDataUpdateTracking());
				lastSequenceUpdate.DataType = DataUpdateTrackingType.DimensionerType;
				lastSequenceUpdate.SequenceNumber = sequenceNumber;
				dataUpdateTrackingProcessWrapperProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate));

				transactionProcessWrapperProxy.Call(x => x.Commit());
			}
			catch
			{
				// After the rollback the exception is rethrown, so Start's catch reports it and
				// rethrows again.
				transactionProcessWrapperProxy.Call(x => x.Rollback());
				throw;
			}
		}

		#endregion Methods
	}
}
