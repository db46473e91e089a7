/*
 * Downloads accounting indicators in batches and saves them locally, resuming from the last stored
 * sequence number. Start reads that number from the update-tracking record and calls Get
 * repeatedly until a batch comes back smaller than BatchDownloadSize or the connection drops. Get
 * fetches one batch, saves it and moves the sequence number forward to the highest value in the
 * batch. SaveAccountingIndicator applies deletes and upserts and updates the tracking record
 * inside one local transaction, so each batch either fully commits or fully rolls back.
 */
using System.Linq;

namespace DSMSync.Processes.Data
{
  internal class AccountingIndicatorDownloadProcess : DataProcessBase
  {
    public AccountingIndicatorDownloadProcess()
      : base(DSMApplication.Service.Utilities.ServiceLifeStyle.NoCache)
    {
    }

    public override string MessageKey
    {
      get
      {
        return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD");
      }
    }

    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.AccountingIndicatorDownload;
      }
    }

    /// <summary>
    /// Lists AssignmentDownload as this process's only dependency; a new list is built on every
    /// read.
    /// </summary>
    protected override System.Collections.Generic.IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        return new System.Collections.Generic.List<ProcessTypes>
               {
            ProcessTypes.AssignmentDownload
               };
      }
    }

    public override void Start(int count)
    {
      // Stays false when there is nothing to download, and becomes true as soon as a download
      // starts, even if no rows end up being saved.
      this.UpdatedDatabase = false;
      if (count == 0)
      {
        this.OnCompleted(
            BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO") + " " +
            BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") + "s " +
            BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);

        return;
      }
      this.UpdatedDatabase = true;
      this.OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") + "(s)");

      var inFieldAutomationService = this.InitializeServiceClient<VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService>();
      try
      {
        var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
        // The tracking record is looked up by the type "AccountingIndicator" with a null second
        // argument; SaveAccountingIndicator writes it under the same type, so each run continues
        // where the last committed batch stopped.
        var lastSequenceUpdate = proxy.Call(x => x.GetByTypeAndServiceTool("AccountingIndicator", null)).FirstOrDefault();

        var currentNumber = 0;
        var result = 1;
        // With no tracking record yet, downloading starts from sequence number 0.
        var nextSequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
        // Connection loss is checked before each batch, and count is never changed inside the
        // loop. For example, with a batch size of 100 and 250 rows waiting, batches of 100, 100
        // and 50 bring currentNumber to 100, 200 and 250, and the short batch of 50 ends the loop.
        while (result > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
        {
          result = Get(currentNumber, count, ref nextSequenceNumber, inFieldAutomationService);
          currentNumber += result;
          if (result < BatchDownloadSize)
            break;
        }

        // Batches saved before the connection dropped stay committed, but the run is still
        // reported as an error rather than a completion.
        if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
        {
          OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
        }
        else
        {
          this.OnCompleted(currentNumber.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") +
              "(s) " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
        }
      }
      catch (System.Exception exc)
      {
        // The error is reported with the fatal flag set and is then rethrown to the caller.
        this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") + "s", exc, true);
        throw;
      }
    }

    private int Get(int current, int totalCount, ref int sequenceNumber, VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService service)
    {
      // Requests up to BatchDownloadSize rows that come after sequenceNumber.
      var result = service.GetAccountingIndicators(sequenceNumber, BatchDownloadSize);
      if (result.Any())
      {
        this.SaveAccountingIndicator(result);
        // Advances the caller's sequence number through the ref parameter. For example, a batch
        // numbered 41 to 140 makes the next request start after 140.
        sequenceNumber = result.Max(x => x.SequenceNumber);
        // current is a local copy, so the caller's running total is updated only through the
        // returned count.
        current = current + result.Count();
        OnProgress(current, totalCount, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ACCOUNTINGINDICATOR") + "(s)");
      }
      // An empty batch returns 0, which ends the caller's loop.
      return result.Count;
    }

    private void SaveAccountingIndicator(System.Collections.Generic.IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AccountingIndicator> accountingIndicators)
    {
      var transactionProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
      var accountingIndicatorProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAccountingIndicatorProcess>();
      var updateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
      try
      {
        // Ends up holding the sequence number of the last item in the batch's order, and this is
        // what gets stored in the tracking record.
        var sequenceNumber = 0;
        transactionProxy.Call(x => x.BeginTransaction());

        foreach (var accountingIndicator in accountingIndicators)
        {
          // Deleted rows are removed by code, and all other rows are added or updated by code.
          if (accountingIndicator.Deleted)
          {
            accountingIndicatorProcess.Call(x => x.DeleteAccountingIndicator(accountingIndicator.Code));
          }
          else
          {
            var ai = accountingIndicator.Code;
            accountingIndicatorProcess.Call(x => x.AddUpdateAccountingIndicatorDownload(ai));
          }
          sequenceNumber = accountingIndicator.SequenceNumber;
        }      

        var lastSequenceUpdate = updateProcess.Call(x => x.GetByTypeAndServiceTool("AccountingIndicator", null)).FirstOrDefault();

        // Creates a new tracking record when none exists, then tags it with the type so that later
        // lookups find it.
        lastSequenceUpdate = lastSequenceUpdate ?? updateProcess.Call(x => x.InitializeDataUpdateTracking());
        lastSequenceUpdate.DataType = "AccountingIndicator";
        lastSequenceUpdate.SequenceNumber = sequenceNumber;

        updateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

        // The rows and the tracking update commit together, so the stored sequence number never
        // moves ahead of the saved rows.
        transactionProxy.Call(x => x.Commit());
      }
      catch
      {
        // Rolls back the whole batch and rethrows, so Start reports the failure.
        transactionProxy.Call(x => x.Rollback());
        throw;
      }
    }
  }
}
