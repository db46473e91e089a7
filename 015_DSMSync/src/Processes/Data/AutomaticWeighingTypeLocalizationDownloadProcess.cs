/*
 * Downloads localized descriptions of automatic weighing types in batches and stores them locally,
 * continuing from the sequence number kept in a data update tracking record of its own type. Start
 * loads that number and loops over Get. Get fetches the next batch, passes it to
 * SaveAutomaticWeighingTypeLocalizations and moves the number forward by reference. Each batch is
 * written as add-or-update calls plus the tracking update inside one transaction, which is rolled
 * back and rethrown on any failure. The process names the language and weighing type downloads as
 * its dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
	internal class AutomaticWeighingTypeLocalizationDownloadProcess : DataProcessBase
	{
		private const string SyncAutomaticWeighingTypeLocalizationText = "SYNC_AUTOMATICWEIGHINGTYPELOCALIZATION";

		public AutomaticWeighingTypeLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
		{
		}

		public override string MessageKey
		{
			get { return TranslationDictionary.GetText(SyncAutomaticWeighingTypeLocalizationText) + " " + 
							TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.AutomaticWeighingTypeLocalizationDownload; }
		}

		/// <summary>
		/// Names the language download and the weighing type download as dependencies; each
		/// localization carries a language code and a weighing type value.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies
		{
			get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.AutomaticWeighingTypeDownload }; }
		}

		public override void Start(int count)
		{
		    UpdatedDatabase = false;
			// With nothing to download the process completes at once with the flag false and makes
			// no server call.
			if (count == 0)
			{
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + 
						TranslationDictionary.GetText(SyncAutomaticWeighingTypeLocalizationText) +
						"s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

		    UpdatedDatabase = true;
			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + 
				count + " " + TranslationDictionary.GetText(SyncAutomaticWeighingTypeLocalizationText) + "(s)");

			var service = InitializeServiceClient<IAutomaticWeighingTypeService>();

            try
			{
				// Uses the localization tracking type, a record separate from the weighing type
				// download's, so each process resumes from its own position.
				var lastSequenceUpdate =
					DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
					            .Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.AutomaticWeighingTypeLocalization,  null))
					           .FirstOrDefault();

				var totalCurrent = 0;
				// Set to 1 so the loop condition admits the first request.
				var requested = 1;
				var sequenceNumber = lastSequenceUpdate != null ? lastSequenceUpdate.SequenceNumber : 0;

				// Example with a batch size of 50 and count 120: Get returns 50, 50 and 20; the 20
				// is below the batch size, so the loop breaks with totalCurrent 120. An empty
				// batch or a lost connection also ends it.
				while (requested > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					requested = Get(totalCurrent, count, ref sequenceNumber, service);
					totalCurrent += requested;

					if (requested < BatchDownloadSize)
					{
						break;
					}
				}

				// Reached without an exception when the connection drops, so it is reported as an
				// error rather than a completion.
				if (ServiceAccess.ConnectionLost)
				{
					OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
				}
				else
				{
					OnCompleted(totalCurrent + " " + TranslationDictionary.GetText(SyncAutomaticWeighingTypeLocalizationText) +
							"(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
				}
			}
			catch (Exception ex)
			{
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + 
						TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
						TranslationDictionary.GetText(SyncAutomaticWeighingTypeLocalizationText) + "s", ex);

				// Rethrown after reporting so the failure also reaches the caller.
				throw;
			}
		}

		private int Get(int current, int totalCount, ref int sequenceNumber, IAutomaticWeighingTypeService service)
		{
			// Asks only for items after sequenceNumber, at most BatchDownloadSize of them.
			var automaticWeighingTypeLocalizations = service.GetAutomaticWeighingTypeLocalizations(sequenceNumber, BatchDownloadSize);
			if (automaticWeighingTypeLocalizations.Any())
			{
				SaveAutomaticWeighingTypeLocalizations(automaticWeighingTypeLocalizations);
                // The highest sequence number in the batch becomes the starting point for the next
                // request.
                sequenceNumber = automaticWeighingTypeLocalizations.Max(x => x.SequenceNumber);
                // Only affects the progress text; Start keeps its own running total from the
                // returned count.
                current += automaticWeighingTypeLocalizations.Count;
				OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " +
					current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_AutomaticWeighingTYPELOCALIZATION") + "(s)");
			}

			// A count below the batch size, including zero, makes Start stop requesting.
			return automaticWeighingTypeLocalizations.Count;
		}

		private void SaveAutomaticWeighingTypeLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AutomaticWeighingTypeLocalization> automaticWeighingTypeLocalizations)
		{
			var transactionProccess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var automaticWeighingTypesProccess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAutomaticWeighingTypeProcess>();
			var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			try
			{
				var lastSequenceNumber = 0;
				// Everything up to Commit runs in one transaction, so a failing item leaves no
				// partial batch and no moved tracking number.
				transactionProccess.Call(x => x.BeginTransaction());

				//Update or Delete automaticWeighingTypeLocalizations
				foreach (var automaticWeighingTypeLocalization in automaticWeighingTypeLocalizations)
				{
                    // Each server localization is passed on as a tuple of language code,
                    // description and weighing type, in that order.
                    var clientAutomaticWeighingTypeLocalization = new Tuple<string, string, string>(
                        automaticWeighingTypeLocalization.ThreeLetterLanguageCode,
                        automaticWeighingTypeLocalization.Description,
                        automaticWeighingTypeLocalization.AutomaticWeighingType);

					//We do not support delete localization at the server...
					automaticWeighingTypesProccess.Call(x => x.AddUpdateAutomaticWeighingTypeLocalizationDownload(clientAutomaticWeighingTypeLocalization));

					// Holds the sequence number of the last item in enumeration order once the
					// loop ends.
					lastSequenceNumber = automaticWeighingTypeLocalization.SequenceNumber;
				}

				//Update LastChanged
				var lastSequenceUpdate =
					           dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(DataUpdateTrackingType.AutomaticWeighingTypeLocalization, null))
					               .FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

				// The type is set so that a newly initialized record is found by this process's
				// type lookup on the next run.
				lastSequenceUpdate.DataType = DataUpdateTrackingType.AutomaticWeighingTypeLocalization;
				lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

				dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				// Committing makes the batch's localizations and the new sequence number visible
				// together.
				transactionProccess.Call(x => x.Commit());
			}
			catch
			{
				// Undoes the batch and its tracking update, then rethrows to Get and on to Start's
				// catch.
				transactionProccess.Call(x => x.Rollback());
				throw;
			}
		}

	}
}
