/*
 * Downloads legal verification action options from the in-field automation service in batches and
 * applies them to the local database. Start reads the last stored sequence number from the data
 * update tracking table, then calls Get repeatedly. Each Get fetches the rows after that number,
 * passes them to SaveLegalVerificationActionOption and moves the number forward by reference. Each
 * batch is written together with its tracking row before one Commit, so a later run starts from
 * the number saved there. Progress, completion and errors are reported through the base class
 * events.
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
	class LegalVerificationActionOptionDownloadProcess : DataProcessBase
	{
		/// <summary>
		/// Used only to log the keys of a row that fails to save.
		/// </summary>
		private readonly ILogger logger;

		public LegalVerificationActionOptionDownloadProcess(ILogger logger)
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

		public override ProcessTypes ProcessType { get { return ProcessTypes.LegalVerificationActionOptionDownload; } }
    /// <summary>
    /// Names the action download and the action localization download as this process's
    /// dependencies; options are stored against an action name.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies
    {
			get { return new List<ProcessTypes> {ProcessTypes.LegalVerificationActionDownload, ProcessTypes.LegalVerificationActionLocalizationDownload}; }
    }


		/// <summary>
		/// count is the number of rows expected from the server. Zero ends the process at once with
		/// UpdatedDatabase left false; any other value marks the database as updated before
		/// anything is fetched.
		/// </summary>
		public override void Start(int count)
		{
			// Initialize the flag to false
			UpdatedDatabase = false;

			if (count == 0)
			{
				this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			// Set the flag to true
			UpdatedDatabase = true;

			this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTION") + "(s)");

			var _service = InitializeServiceClient<IInFieldAutomationService>();
			try
			{
				// The tracking row for this data type, with no service tool, holds the last saved
				// sequence number; with no row yet, 0 is sent to the server.
				var lastLegalVerificationActionOptionSequenceNumber = DSMUtilities.Proxy.Current.Factory
					.CreateProxy<IDataUpdateTrackingProcess>()
					.Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionOption", null))
					.FirstOrDefault();

				int current = 0;
				int downloadCount = 1;
				int sequenceNumber = lastLegalVerificationActionOptionSequenceNumber == null ? 0 : lastLegalVerificationActionOptionSequenceNumber.SequenceNumber;
				// Each pass asks for rows after sequenceNumber, which Get has already moved to the
				// largest number in the previous batch, so no batch is fetched twice.
				while (downloadCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					downloadCount = Get(current, count, ref sequenceNumber, _service);
					current += downloadCount;
					// A batch smaller than BatchDownloadSize is taken as the last one. For
					// example, with a batch size of 50, batches of 50 and then 20 give two passes
					// and current ends at 70.
					if (downloadCount < BatchDownloadSize) break;
				}

				// The loop also stops when the connection drops, which is reported as an error
				// with no exception rather than as completion.
				if (ServiceAccess.ConnectionLost)
					this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				else
					this.OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
			}
			catch (Exception ex)
			{
				// The error is reported and then rethrown, so the caller still sees the failure.
				this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTION"), ex, true);
				throw;
			}
		}

		/// <summary>
		/// current is passed by value, so the progress message shows current plus this batch while
		/// Start adds the returned count itself. The return value is the batch size, and 0 for an
		/// empty batch, which stops Start's loop.
		/// </summary>
		private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
		{
			// Get the LegalVerificationActionOption data from the server
			var legalVerificationActionOptions = service.GetLegalVerificationActionOptions(sequenceNumber, BatchDownloadSize);

			if (legalVerificationActionOptions.Any())
			{
				SaveLegalVerificationActionOption(legalVerificationActionOptions);

				// Update the sequence to the new maximum
				sequenceNumber = (int)legalVerificationActionOptions.Max(x => x.SequenceNumber);

				// Notify the progress
				current += legalVerificationActionOptions.Count;
				this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONOPTION") + "(s)");
			}

			return legalVerificationActionOptions.Count;
		}

		/// <summary>
		/// Applies one batch and its tracking update between BeginTransaction and Commit; any
		/// failure reaches the Rollback and is rethrown.
		/// </summary>
		private void SaveLegalVerificationActionOption(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.LegalVerificationActionOption> legalVerificationActionOptions)
		{
			var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			var legalVerificationActionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>();
			var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			// These hold the current row's keys so the per-row error log can name the row that
			// failed.
			string optionName = string.Empty;
			string actionName = string.Empty;
			string salesOrgCode = string.Empty;

			try
			{
				long lastSequenceNumber = 0;

				transactionProcess.Call(x => x.BeginTransaction());

				foreach (var legalVerificationActionOption in legalVerificationActionOptions)
				{
					optionName = legalVerificationActionOption.Name;
					actionName = legalVerificationActionOption.LegalVerificationAction;
					salesOrgCode = legalVerificationActionOption.SalesOrgCode;

					try
					{
						// Deleted rows are removed by option name, action name and sales
						// organization; all other rows are added or updated with their full data.
						if (legalVerificationActionOption.Deleted)
							legalVerificationActionProcess.Call(x => x.DeleteLegalVerificationActionOption(optionName, actionName, salesOrgCode));
						else
							// Create or Update the LegalVerificationActionOption data in the local DB
							legalVerificationActionProcess.Call(x => x.AddUpdateLegalVerificationActionOptionDownload(legalVerificationActionOption.LegalVerificationAction, legalVerificationActionOption.Name,
								legalVerificationActionOption.DataType, legalVerificationActionOption.Required, legalVerificationActionOption.DefaultValueParameter, legalVerificationActionOption.SalesOrgCode));

						// Update the sequence number on the new maximum
						lastSequenceNumber = legalVerificationActionOption.SequenceNumber;
					}
					catch (Exception)
					{
						// The row's keys are logged, then the exception is rethrown so the outer
						// catch rolls back the whole batch.
						logger.Error("An error occurred processing LegalVerificationActionOption data. Server Option Name: '" + optionName + "', Action Name: '" + actionName + "', Sales Organization Code: '" + salesOrgCode + "'");
						throw;
					}
				}

				// Update the offline tracking table
				var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionOption", null))
					.FirstOrDefault();

				// With no tracking row yet for this data type, a new one is created and filled in
				// below.
				if (lastSequenceUpdate == null)
					lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

				lastSequenceUpdate.DataType = "LegalVerificationActionOption";
				lastSequenceUpdate.SequenceNumber = (int) lastSequenceNumber;

				dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

				// Runs only after every row and the tracking row have been written.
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
