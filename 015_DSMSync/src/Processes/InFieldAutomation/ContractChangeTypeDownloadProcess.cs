/*
 * Downloads contract change types from the in-field automation service in batches and applies them
 * locally through the IContractChangeTypeProcess proxy. CallWebService, called by the base class,
 * requests a batch starting from the first tracked sequence number. ProcessReceivedData
 * decompresses the batch, saves it and sets the tracked sequence number to the batch maximum, so
 * each request continues where the last one ended. An empty batch returns false with nothing
 * saved. Deleted entries are removed by code and the rest are added or updated; any failure is
 * logged, rolled back and rethrown.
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
  internal class ContractChangeTypeDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangeType>>>
  {
    public ContractChangeTypeDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
      : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
    {
    }

    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.ContractChangeTypeDownload;
      }
    }

    /// <summary>
    /// False here fits CallWebService, which uses just the first sequence number.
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
        // MonthLocalizationDownload is named as this process's dependency.
        return new List<ProcessTypes>() { ProcessTypes.MonthLocalizationDownload };
      }
    }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.ContractChangeType;
      }
    }

    protected override bool VerifyCountOnStart
    {
      get
      {
        return false;
      }
    }

    protected override CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangeType>> CallWebService
        (IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // Any entries after the first in sequenceNumbers are ignored.
      return service.GetContractChangeTypes(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
    }

    protected override bool ProcessReceivedData
        (
        CompressedMessage<IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangeType>> serviceResponse,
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
                        // Example: items numbered 12, 15 and 14 set the next starting sequence
                        // number to 15.
                        SequenceNumber = items.Max(x => x.SequenceNumber)
                    }
                };

      return true;
    }

    private void Save(List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ContractChangeType> contactFuncs, ref int progress, int totalNumberOfItemsToDownload)
    {
      var proxy = Proxy.Current.Factory.CreateProxy<IContractChangeTypeProcess>();

      int dataTotalSaveToDB = contactFuncs.Count;
      int currentDataSaveToDB = 0;

      try
      {
        // Sorting by sequence number applies 12, 14, 15 in that order, even if the service
        // returned them unsorted.
        foreach (var type in contactFuncs.OrderBy(x => x.SequenceNumber))
        {
          currentDataSaveToDB++;
          // The base class receives the batch size when each item starts and the running position
          // when it commits. How it groups items into database transactions is its own concern.
          this.BeginTransaction(dataTotalSaveToDB);

          if (type.Deleted)
          {
            proxy.Call((x) => x.DeleteFromSync(type.Code));
          }
          else
          {
            proxy.Call((x) => x.AddUpdateFromSync(type.Code));
            // Deletions skip UpdateDataTrackingData, so only added or updated items record their
            // sequence number here.
            this.UpdateDataTrackingData(type.SequenceNumber);
          }

          this.CommitTransaction(currentDataSaveToDB);
          progress++;
          // progress accumulates across batches and is reported against the overall total after
          // every item.
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
      }
      catch (Exception ex)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving contract change type download data", ex);
        // The exception is rethrown after the rollback, so the base class sees the failure.
        // Earlier items stay committed.
        this.RollbackTransaction();
        throw;
      }
    }
  }
}
