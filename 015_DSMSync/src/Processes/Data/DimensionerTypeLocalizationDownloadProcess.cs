/*
 * Downloads dimensioner type localizations from the server in pages ordered by sequence number and
 * stores them locally. It declares language and dimensioner type downloads as dependencies. Start
 * resumes from the sequence number kept in update tracking for localizations, starting at 0 when
 * none exists. It then calls Get repeatedly until a page comes back short or empty, the connection
 * drops, or count is not positive. Get saves each page and moves the sequence number forward
 * through its ref parameter. SaveDimensionerTypeLocalizations writes every record as an
 * add-or-update, along with the new tracking sequence, in one transaction that is rolled back on
 * failure. Unlike dimensioner types, localizations have no delete branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
	internal class DimensionerTypeLocalizationDownloadProcess : DataProcessBase
	{
	    /// <summary>
	    /// Translation key shared by the message key and the status messages below.
	    /// </summary>
	    private const string SyncDimensionerTypeLocalizationText = "SYNC_DIMENSIONERTYPELOCALIZATION";
	    public override string MessageKey => BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncDimensionerTypeLocalizationText) + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.DimensionerTypeLocalizationDownload; }
		}

		protected override IList<ProcessTypes> ProcessDependencies
		{
			// Both dependencies are listed together; the localization records refer to a language
			// code and a dimensioner type.
			get { return new List<ProcessTypes> {ProcessTypes.LanguageDownload, ProcessTypes.DimensionerTypeDownload}; }
		}

		public override void Start(int count)
		{
			// Reset first so a zero-count run reports no database change.
			UpdatedDatabase = false;

			if (count == 0)
			{
				OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncDimensionerTypeLocalizationText) + "s " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
				return;
			}

			UpdatedDatabase = true;
			OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncDimensionerTypeLocalizationText) + "(s)");

			var dimensionerTypeService = InitializeServiceClient<IDimensionerTypeService>();
			try
			{
				var lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.DimensionerTypeLocalization, null)).FirstOrDefault();
				var current = 0;
				// Set to 1 so the loop's first check passes before anything has been fetched.
				var itemsRetrieved = 1;
				var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
				// count > 0 also stops a negative count, which the zero check does not catch.
				while (itemsRetrieved > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					itemsRetrieved = Get(current, count, ref sequenceNumber, dimensionerTypeService);
					current += itemsRetrieved;
					// For example, with a batch size of 100, a page of 100 triggers another
					// request, while a page of 40 ends the download.
					if (itemsRetrieved < BatchDownloadSize) break;
				}

				if (ServiceAccess.ConnectionLost)
				{
					OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
				}
				else
				{
					// Reports the number of records received, which can differ from count.
					OnCompleted(current + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncDimensionerTypeLocalizationText) + "(s) " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
				}
			}
			catch (Exception exception)
			{
				OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncDimensionerTypeLocalizationText) + "s", exception);
				throw;
			}
		}

		/// <summary>
		/// current is only used for progress; the caller adds the returned page size to its own
		/// running total.
		/// </summary>
		private int Get(int current, int totalCount, ref int sequenceNumber, IDimensionerTypeService service)
		{
			var dimensionerTypeLocalizations = service.GetDimensionerTypeLocalizations(sequenceNumber, BatchDownloadSize);
			if (dimensionerTypeLocalizations.Any())
			{
				SaveDimensionerTypeLocalizations(dimensionerTypeLocalizations);
				// The highest sequence number in the page becomes the starting point for the next
				// request.
				sequenceNumber = dimensionerTypeLocalizations.Max(x => x.SequenceNumber);
				current += dimensionerTypeLocalizations.Count;
				OnProgress(current, totalCount, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DimensionerTYPELOCALIZATION") + "(s)");
			}

			return dimensionerTypeLocalizations.Count;
		}

		/// <summary>
		/// All records in the page and the tracking update are written through proxies inside one
		/// transaction.
		/// </summary>
		private void SaveDimensionerTypeLocalizations(IEnumerable<DimensionerTypeLocalization> dimensionerTypeLocalizations)
		{
			var transactionProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var dimensionerTypeProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<IDimensionerTypeProcess>();
			var dataUpdateTrackingProcessWrapperProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			try
			{
				var sequenceNumber = 0;
				transactionProcessWrapperProxy.Call(x => x.BeginTransaction());

				foreach (var dimensionerTypeLocalization in dimensionerTypeLocalizations)
				{
					// The client call takes a tuple in the order language code, description,
					// dimensioner type, so that order must be kept.
					var clientDimensionerTypeLocalization = new Tuple<string, string, string>(dimensionerTypeLocalization.ThreeLetterLanguageCode, dimensionerTypeLocalization.Description, dimensionerTypeLocalization.DimensionerType);
					dimensionerTypeProcessWrapperProxy.Call(x => x.AddUpdateDimensionerTypeLocalizationDownload(clientDimensionerTypeLocalization));

					// Ends as the sequence number of the last record iterated, which is the value
					// saved to tracking.
					sequenceNumber = dimensionerTypeLocalization.SequenceNumber;
				}

				// Finds the localization tracking row or initializes a new one, then sets DataType
				// so a fresh row belongs to localizations.
				var lastSequenceUpdate = dataUpdateTrackingProcessWrapperProxy.Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.DimensionerTypeLocalization, null)).FirstOrDefault() ?? dataUpdateTrackingProcessWrapperProxy.Call(x => x.InitializeDataUpdateTracking());
				lastSequenceUpdate.DataType = DataUpdateTrackingType.DimensionerTypeLocalization;
				lastSequenceUpdate.SequenceNumber = sequenceNumber;
				dataUpdateTrackingProcessWrapperProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate));

				transactionProcessWrapperProxy.Call(x => x.Commit());
			}
			catch
			{
				// A failure anywhere undoes the partial page and the tracking change before the
				// exception goes back to Start.
				transactionProcessWrapperProxy.Call(x => x.Rollback());
				throw;
			}
		}
	}
}
