/*
 * Downloads contract change priorities from the in-field automation service in batches and mirrors
 * them into the local store through the IContractChangePriorityProcess proxy. The base class
 * drives the loop. CallWebService asks for a batch starting from the first tracked sequence
 * number. ProcessReceivedData decompresses the batch, saves each item and replaces the tracked
 * sequence numbers with the batch's highest one, so the next request resumes after it. On an empty
 * batch ProcessReceivedData returns false and leaves the sequence numbers untouched; a failing
 * item rolls back the current transaction and rethrows.
 */
using Castle.Core.Logging;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.InFieldAutomation
{
  internal class ContractChangePriorityDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangePriority>>>
  {
    public ContractChangePriorityDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
      : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
    {
    }

    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.ContractChangePriorityDownload;
      }
    }

    /// <summary>
    /// Kept false, in line with CallWebService, which reads only the first sequence number in the
    /// list.
    /// </summary>
    protected override bool CollectSequenceNumberForMultipleTerritories
    {
      get
      {
        return false;
      }
    }

    protected override bool ManageUpdatedDatabaseFlag
    {
      get
      {
        return false;
      }
    }

    protected override IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        // Declares ContractChangeTypeLocalizationDownload as the process this download depends on.
        return new List<ProcessTypes>() { ProcessTypes.ContractChangeTypeLocalizationDownload };
      }
    }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.ContractChangePriority;
      }
    }

    protected override bool VerifyCountOnStart
    {
      get
      {
        return false;
      }
    }

    protected override CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangePriority>> CallWebService
        (IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // Only the first entry's sequence number is sent, together with the batch size that the base
      // class negotiates.
      return service.GetContractChangePriorities(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
    }

    protected override bool ProcessReceivedData
        (
        CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangePriority>> serviceResponse,
        ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload
        )
    {
      var items = serviceResponse.DecompressData().ToList();

      if (!items.Any())
      {
        return false;
      }

      this.Save(items, ref progress, totalNumberOfItemsToDownload);

      sequenceNumbers = new List<SequenceNumberData>()
                {
                    new SequenceNumberData()
                    {
                        // Example: a batch with sequence numbers 7, 3 and 9 leaves a single entry
                        // holding 9 for the next request.
                        SequenceNumber = items.Max(x => x.SequenceNumber)
                    }
                };

      return true;
    }

    private void Save(List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangePriority> contactFuncs, ref int progress, int totalNumberOfItemsToDownload)
    {
      var proxy = Proxy.Current.Factory.CreateProxy<IContractChangePriorityProcess>();

      int dataTotalSaveToDB = contactFuncs.Count;
      int currentDataSaveToDB = 0;

      try
      {
        // Items are applied in ascending sequence order, so 7, 3, 9 are saved as 3, 7, 9, whatever
        // order the service used.
        foreach (var type in contactFuncs.OrderBy(x => x.SequenceNumber))
        {
          currentDataSaveToDB++;
          // BeginTransaction gets the batch total before each item, and CommitTransaction gets the
          // item's 1-based position after it. The base class decides how these calls group items
          // into database transactions.
          this.BeginTransaction(dataTotalSaveToDB);

          if (type.Deleted)
          {
            proxy.Call((x) => x.DeleteFromSync(type.Code));
          }
          else
          {
            proxy.Call((x) => x.AddUpdateFromSync(type.Code));
            // Only added or updated items record their sequence number in the data tracking data;
            // the delete branch does not.
            this.UpdateDataTrackingData(type.SequenceNumber);
          }

          this.CommitTransaction(currentDataSaveToDB);
          // progress is the caller's running count across batches. If it is 40 before a batch of 3
          // items, it ends at 43.
          progress++;
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
      }
      catch (Exception ex)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving contract change priority download data", ex);
        // Rethrowing after the rollback hands the original exception to the base class. Items
        // already committed, and their progress increments, stay in place.
        this.RollbackTransaction();
        throw;
      }
    }
  }
}
