/*
 * Downloads localized descriptions of legal verification action options from the in-field
 * automation service in batches and applies them to the local database. Start reads the last
 * stored sequence number for this data type from the data update tracking table, then calls Get
 * until a batch comes back short or empty. Get saves each non-empty batch through
 * SaveLegalVerificationActionOptionLocalization and moves the sequence number forward by
 * reference. Each batch's rows and its tracking row are written between one BeginTransaction and
 * one Commit, and any failure rolls the batch back. Progress, completion and errors go through the
 * base class events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace DSMSync.Processes.InFieldAutomation
{
	class LegalVerificationActionOptionLocalizationDownloadProcess : DataProcessBase
	{
		/// <summary>
		/// Used only to log the keys of a localization row that fails to save.
		/// </summary>
		private readonly ILogger logger;

		public LegalVerificationActionOptionLocalizationDownloadProcess(ILogger logger)
			: base(ServiceLifeStyle.Reuse)
		{
			this.logger = logger;
		}

		public override string MessageKey
		{
			get
			{
				return TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
			}
		}

		public override ProcessTypes ProcessType { get { return ProcessTypes.LegalVerificationActionOptionLocalizationDownload; } }
    protected override IList<ProcessTypes> ProcessDependencies
    {
			// Lists the option download among the dependencies, in addition to the two action
			// downloads the option process itself depends on.
			get { return new List<ProcessTypes> { ProcessTypes.LegalVerificationActionDownload, ProcessTypes.LegalVerificationActionLocalizationDownload, ProcessTypes.LegalVerificationActionOptionDownload }; }
    }


		/// <summary>
		/// count is the number of rows expected from the server. Zero completes at once with
		/// UpdatedDatabase false; any other value sets UpdatedDatabase to true before the first
		/// request is made.
		/// </summary>
		public override void Start(int count)
		{
			// Initialize the flag to false
			UpdatedDatabase = false;

			if (count == 0)
			{
				this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			// Set the flag to true
			UpdatedDatabase = true;

			this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION") + "(s)");

			var _service = InitializeServiceClient<IInFieldAutomationService>();
			try
			{
				// Reads the tracking row stored under "LegalVerificationActionOptionLocalization";
				// with no row, 0 is sent as the starting sequence number.
				var lastLVActionOptionLocalizationSequenceNumber = DSMUtilities.Proxy.Current.Factory
					.CreateProxy<IDataUpdateTrackingProcess>()
					.Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionOptionLocalization", null))
					.FirstOrDefault();

				int current = 0;
				int downloadCount = 1;
				int sequenceNumber = lastLVActionOptionLocalizationSequenceNumber == null ? 0 : lastLVActionOptionLocalizationSequenceNumber.SequenceNumber;
				// sequenceNumber is advanced by Get after every non-empty batch, so each request
				// asks only for rows after the previous batch's largest number.
				while (downloadCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					downloadCount = Get(current, count, ref sequenceNumber, _service);
					current += downloadCount;
					// A short batch ends the loop. For example, with a batch size of 50, batches
					// of 50, 50 and 0 give three passes and current ends at 100, while 50 and 10
					// give two passes and 60.
					if (downloadCount < BatchDownloadSize) break;
				}

				// The loop can also end because the connection was lost; that case is reported as
				// an error with no exception rather than as completion.
				if (ServiceAccess.ConnectionLost)
					this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				else
					this.OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
			}
			catch (Exception ex)
			{
				// The failure is reported through OnError and then rethrown to the caller.
				this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION"), ex, true);
				throw;
			}
		}

		/// <summary>
		/// Returns the number of rows in the batch, 0 when the server returns none. The progress
		/// message uses current plus this batch, but current is a copy, so Start adds the returned
		/// count itself.
		/// </summary>
		private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
		{
			// Get the LegalVerificationActionOptionLocalization data from the server
			var legalVerificationActionOptionLocalizations = service.GetLegalVerificationActionOptionLocalizations(sequenceNumber, BatchDownloadSize);

			if (legalVerificationActionOptionLocalizations.Any())
			{
				SaveLegalVerificationActionOptionLocalization(legalVerificationActionOptionLocalizations);

				// Update the sequence to the new maximum
				sequenceNumber = (int)legalVerificationActionOptionLocalizations.Max(x => x.SequenceNumber);

				// Notify the progress
				current += legalVerificationActionOptionLocalizations.Count;
				this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTIONLOCALIZATION") + "(s)");
			}

			return legalVerificationActionOptionLocalizations.Count;
		}

		/// <summary>
		/// Applies one batch and then updates its tracking row, all before Commit; an exception
		/// from any row or from the tracking update reaches the Rollback and is rethrown.
		/// </summary>
		private void SaveLegalVerificationActionOptionLocalization(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.LegalVerificationActionOptionLocalization> legalVerificationActionOptionLocalizations)
		{
			var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var legalVerificationActionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>();
			var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

			string optionName = string.Empty;
			string actionName = string.Empty;
			string salesOrgCode = string.Empty;
			// description is not needed for the delete call; it is captured so the error log can
			// show it.
			string description = string.Empty;
			string languageCode = string.Empty;

			try
			{
				long lastSequenceNumber = 0;

				transactionProcess.Call(x => x.BeginTransaction());

				foreach (var legalVerificationActionOptionLocalization in legalVerificationActionOptionLocalizations)
				{
					optionName = legalVerificationActionOptionLocalization.LegalVerificationActionOption;
					actionName = legalVerificationActionOptionLocalization.LegalVerificationAction;
					salesOrgCode = legalVerificationActionOptionLocalization.SalesOrgCode;
					description = legalVerificationActionOptionLocalization.Description;
					languageCode = legalVerificationActionOptionLocalization.ThreeLetterLanguageCode;

					try
					{
						// The delete call takes option, action, language code, then sales
						// organization, while the add/update call takes language code and
						// description first, so the argument orders differ between the two calls.
						if (legalVerificationActionOptionLocalization.Deleted)
							legalVerificationActionProcess.Call(x => x.DeleteLegalVerificationActionOptionLocalization(optionName, actionName, languageCode, salesOrgCode));
						else
							// Create or Update the LegalVerificationActionOptionLocalization data in the local DB
							legalVerificationActionProcess.Call(x => x.AddUpdateLegalVerificationActionOptionLocalizationDownload(legalVerificationActionOptionLocalization.ThreeLetterLanguageCode, legalVerificationActionOptionLocalization.Description,
								legalVerificationActionOptionLocalization.LegalVerificationActionOption, legalVerificationActionOptionLocalization.LegalVerificationAction, legalVerificationActionOptionLocalization.SalesOrgCode));

						// Update the sequence number on the new maximum
						lastSequenceNumber = legalVerificationActionOptionLocalization.SequenceNumber;
                
					}
					catch (Exception)
					{
						// The row's keys and description are logged before rethrowing, so the
						// whole batch is rolled back by the outer catch.
						logger.Error("An error occurred processing LegalVerificationActionLocalization data. Server Option Name: '" + optionName + "', Option Description: '" + description + "', Action Name: '" + actionName + "', Sales Organization Code: '" + salesOrgCode + "', Language Code: '" + languageCode + "'");
						throw;
					}
				}

				// Update the offline tracking table
				var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionOptionLocalization", null))
					.FirstOrDefault();

				// Creates a tracking row when none exists yet for this data type.
				if (lastSequenceUpdate == null)
					lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

				lastSequenceUpdate.DataType = "LegalVerificationActionOptionLocalization";
				// The tracking row keeps the sequence number as an int, so the long value is
				// narrowed here.
				lastSequenceUpdate.SequenceNumber = (int) lastSequenceNumber;

				dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				// Commits the rows and the tracking update together; it is reached only when every
				// row succeeded.
				transactionProcess.Call(x => x.Commit());
			}
			catch
			{
				transactionProcess.Call(x => x.Rollback());
				throw;
			}
		}

	}
}
