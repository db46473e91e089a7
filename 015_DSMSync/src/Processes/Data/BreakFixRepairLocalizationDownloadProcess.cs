/*
 * Downloads break-fix repair localizations from the server in batches and stores them locally,
 * resuming from the sequence number kept in the tracking record for type
 * "BreakFixRepairLocalization". Start loops over Get while batches come back full and the
 * connection holds, and Get saves each non-empty batch through SaveBreakFixRepairLocalizations and
 * advances the shared sequence number. Each batch's rows and its tracking update are committed
 * together, so an interrupted run resumes after the last committed batch.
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
  internal class BreakFixRepairLocalizationDownloadProcess : DataProcessBase
  {
    #region Constructors

    public BreakFixRepairLocalizationDownloadProcess() : base(ServiceLifeStyle.Reuse) {
    }

    #endregion

    #region Overrides

    public override string MessageKey => $"{TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";

    public override ProcessTypes ProcessType => ProcessTypes.BreakFixRepairLocalizationDownload;

    /// <summary>
    /// Localizations reference a language code and a break-fix repair key, so the language and
    /// break-fix repair downloads are listed as dependencies of this process.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.BreakFixRepairDownload };

    /// <summary>
    /// The count argument is the number of localizations reported as available and is used only for
    /// the zero check, the loop guard and the progress total.
    /// </summary>
    public override void Start(int count) {
      UpdatedDatabase = false;

      if (count == 0) {
        //No BreakFixRepair Localizations avaiable
        OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
        return;
      }

      // The flag is set before any batch is fetched, so it is true even if no rows end up being
      // written.
      UpdatedDatabase = true;

      //Indicating Number of BreakFixRepair Localizations to Download
      OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")}(s)");

      var service = InitializeServiceClient<IInFieldAutomationService>();

      try {
        // Without a tracking record the download starts at sequence number 0.
        var lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("BreakFixRepairLocalization", null)).FirstOrDefault();
        var current = 0;
        // The starting value 1 only lets the loop run its first pass.
        var numTransInBatch = 1;
        var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

        // With BatchDownloadSize 50 and count 120, batches of 50, 50 and 20 are fetched, and the
        // third one, being short, ends the loop with current at 120.
        while (numTransInBatch > 0 && count > 0 && !ServiceAccess.ConnectionLost) {
          numTransInBatch = Get(current, count, ref sequenceNumber, service);
          current += numTransInBatch;
          // Any batch below the batch size, including an empty one, is taken as the end of the
          // data.
          if (numTransInBatch < BatchDownloadSize) {
            break;
          }
        }

        // The loop also exits on a lost connection, which is reported as an error instead of a
        // completion.
        if (ServiceAccess.ConnectionLost) {
          OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
        } else {
          OnCompleted($"{current} {TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
        }
      } catch(Exception ex) {
        //'Error Downloading BreakFixRepair Localizations'
        OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")}s", ex, true);
        // Reported through OnError and then rethrown to the caller.
        throw;
      }
    }

    #endregion

    #region Private/Internal Methods

    /// <summary>
    /// Requests one batch using sequenceNumber and BatchDownloadSize, saves it, and writes the
    /// batch's highest sequence number back through the ref parameter for the next request.
    /// </summary>
    private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service) {
      var breakFixRepairLocalizations = service.GetBreakFixRepairLocalizations(sequenceNumber, BatchDownloadSize);

      if (breakFixRepairLocalizations.Any()) {
        //Save BreakFixRepair Localizations
        SaveBreakFixRepairLocalizations(breakFixRepairLocalizations);

        //Set SeqNo To Last in this batch
        sequenceNumber = breakFixRepairLocalizations.Max(x => x.SequenceNumber);

        // This updates only the local copy for the progress text, and the caller accumulates the
        // returned count separately.
        current = current + breakFixRepairLocalizations.Count;

        //Report progress
        OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_BREAKFIXREPAIRLOCALIZATION")}(s)");
      }

      // A return value of 0 means an empty batch and stops the loop in Start.
      return breakFixRepairLocalizations.Count;
    }

    /// <summary>
    /// Applies one batch atomically: deleted entries are removed by repair key and language code,
    /// and the rest are added or updated.
    /// </summary>
    private void SaveBreakFixRepairLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.BreakFixRepairLocalization> breakFixRepairLocalizations) {
      var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
      var breakFixRepairProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IBreakFixRepairProcess>();
      var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

      try {
        var maxSequenceNumber = 0;
        // Rows and the tracking update share this transaction, so a failed batch leaves the stored
        // sequence number unchanged and is fetched again later.
        transactionProcess.Call(x => { x.BeginTransaction(); });

        foreach (var breakFixRepairLocalization in breakFixRepairLocalizations) {
          if (breakFixRepairLocalization.Deleted) {
            breakFixRepairProcess.Call(x => { x.DeleteBreakFixRepairLocalization(breakFixRepairLocalization.BreakFixRepair, breakFixRepairLocalization.ThreeLetterLanguageCode); });
          } else {
            // The tuple order is language code, then description, then break-fix repair key.
            var clientBreakFixRepairLocalization = new Tuple<string, string, string>(breakFixRepairLocalization.ThreeLetterLanguageCode, breakFixRepairLocalization.Description, breakFixRepairLocalization.BreakFixRepair);

            breakFixRepairProcess.Call(x => x.AddUpdateBreakFixRepairLocalizationDownload(clientBreakFixRepairLocalization));
          }

          // Ends up as the sequence number of the last item iterated, which is the value stored
          // for the next run.
          maxSequenceNumber = breakFixRepairLocalization.SequenceNumber;
        }

        //Update Last Sequence Number
        var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("BreakFixRepairLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

        // Set explicitly because a freshly initialised record would otherwise not match the lookup
        // by type.
        lastSequenceUpdate.DataType = "BreakFixRepairLocalization";
        lastSequenceUpdate.SequenceNumber = maxSequenceNumber;

        dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

        transactionProcess.Call(x => { x.Commit(); });
      } catch {
        // Undoes the whole batch, including the tracking change, and then rethrows to Start.
        transactionProcess.Call(x => { x.Rollback(); });
        throw;
      }
    }

    #endregion
  }
}
