/*
 * Downloads accounting indicator localizations from the server in batches and writes them to the
 * local database, resuming from a sequence number stored in a data update tracking record under
 * the type "AccountingIndicatorLocalization". Start reads that number and calls Get repeatedly,
 * and Get passes it to the service and hands each non-empty batch to
 * SaveAccountingIndicatorLocalizations. Each batch is saved in its own transaction together with
 * the tracking record, so a committed batch also moves the resume point forward. Progress,
 * completion and errors are reported through the base class events.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
  internal class AccountingIndicatorLocalizationDownloadProcess : DataProcessBase
  {
    #region Constructors

    public AccountingIndicatorLocalizationDownloadProcess() : base(ServiceLifeStyle.Reuse) {
    }

    #endregion

    #region Overrides

    public override string MessageKey => $"{TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";

    public override ProcessTypes ProcessType => ProcessTypes.AccountingIndicatorLocalizationDownload;

    /// <summary>
    /// Localizations carry a language code and an accounting indicator key, so the language and
    /// accounting indicator downloads are listed as dependencies of this process.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.AccountingIndicatorDownload };

    /// <summary>
    /// The count argument is the number of localizations reported as available and is used only for
    /// the zero check, the loop guard and the progress total.
    /// </summary>
    public override void Start(int count) {
      UpdatedDatabase = false;

      if (count == 0) {
        //No Accounting Indicator Localizations avaiable
        OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
        return;
      }

      // The flag is set as soon as there is something to fetch, even if every batch later comes
      // back empty.
      UpdatedDatabase = true;

      //Indicating Number of Accounting Indicator Localizations to Download
      OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")}(s)");

      var service = InitializeServiceClient<IInFieldAutomationService>();

      try {
        // A missing tracking record means nothing has been downloaded yet, so the download starts
        // from sequence number 0.
        var lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("AccountingIndicatorLocalization", null)).FirstOrDefault();
        var current = 0;
        // Seeded with 1 so that the loop condition lets the first batch through.
        var numTransInBatch = 1;
        var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

        // With BatchDownloadSize 100 and count 250, batches of 100, 100 and 50 arrive, and the
        // short third batch ends the loop with current at 250.
        while (numTransInBatch > 0 && count > 0 && !ServiceAccess.ConnectionLost) {
          numTransInBatch = Get(current, count, ref sequenceNumber, service);
          current += numTransInBatch;
          // A batch smaller than the batch size, including an empty one, means the server has
          // nothing more to send.
          if (numTransInBatch < BatchDownloadSize) {
            break;
          }
        }

        // A lost connection also stops the loop, so the run is reported as an error instead of a
        // completion.
        if (ServiceAccess.ConnectionLost) {
          OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
        } else {
          OnCompleted($"{current} {TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
        }
      } catch(Exception ex) {
        //'Error Downloading Accounting Indicator Localizations'
        OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")}s", ex, true);
        // The error is reported and then rethrown, so the caller still sees the failure.
        throw;
      }
    }

    #endregion

    #region Private/Internal Methods

    /// <summary>
    /// Fetches one batch of up to BatchDownloadSize items keyed by sequenceNumber, saves it, and
    /// advances sequenceNumber through the ref parameter to the highest number in the batch.
    /// </summary>
    private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service) {
      var accountingIndicatorLocalizations = service.GetAccountingIndicatorLocalizations(sequenceNumber, BatchDownloadSize);

      if (accountingIndicatorLocalizations.Any()) {
        //Save Accounting Indicator Localizations
        SaveAccountingIndicatorLocalizations(accountingIndicatorLocalizations);

        //Set SeqNo To Last in this batch
        sequenceNumber = accountingIndicatorLocalizations.Max(x => x.SequenceNumber);

        // Here current is a local copy and is used only for the progress message, so Start adds
        // the returned count itself.
        current = current + accountingIndicatorLocalizations.Count;

        //Report progress
        OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATORLOCALIZATION")}(s)");
      }

      // Returns 0 for an empty batch, which makes Start stop.
      return accountingIndicatorLocalizations.Count;
    }

    /// <summary>
    /// Applies one batch inside a single transaction: deleted entries are removed by indicator and
    /// language code, and all others are added or updated.
    /// </summary>
    private void SaveAccountingIndicatorLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AccountingIndicatorLocalization> accountingIndicatorLocalizations) {
      var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
      var accountingIndicatorProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAccountingIndicatorProcess>();
      var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

      try {
        var maxSequenceNumber = 0;
        // The tracking update below is inside the same transaction, so a failure rolls back both
        // the rows and the resume point, and the batch is fetched again on the next run.
        transactionProcess.Call(x => { x.BeginTransaction(); });

        foreach (var accountingIndicatorLocalization in accountingIndicatorLocalizations) {
          if (accountingIndicatorLocalization.Deleted) {
            accountingIndicatorProcess.Call(x => { x.DeleteAccountingIndicatorLocalization(accountingIndicatorLocalization.AccountingIndicator, accountingIndicatorLocalization.ThreeLetterLanguageCode); });
          } else {
            // The tuple order is language code, then description, then accounting indicator.
            var clientaccountingIndicatorLocalization = new Tuple<string, string, string>(accountingIndicatorLocalization.ThreeLetterLanguageCode, accountingIndicatorLocalization.Description, accountingIndicatorLocalization.AccountingIndicator);

            accountingIndicatorProcess.Call(x => x.AddUpdateAccountingIndicatorLocalizationDownload(clientaccountingIndicatorLocalization));
          }

          // This holds the sequence number of the last item in iteration order, and that value is
          // what gets stored.
          maxSequenceNumber = accountingIndicatorLocalization.SequenceNumber;
        }

        //Update Last Sequence Number
        var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("AccountingIndicatorLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

        // A newly initialised tracking record needs the type string set so that the later lookup
        // by "AccountingIndicatorLocalization" finds it.
        lastSequenceUpdate.DataType = "AccountingIndicatorLocalization";
        lastSequenceUpdate.SequenceNumber = maxSequenceNumber;

        dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

        transactionProcess.Call(x => { x.Commit(); });
      } catch {
        // Rolls back and rethrows, so the error reaches Start, which reports it.
        transactionProcess.Call(x => { x.Rollback(); });
        throw;
      }
    }

    #endregion
  }
}
