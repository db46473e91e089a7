/*
 * Downloads contract change type localizations, one description per entity code and three-letter
 * language code, in batches from the in-field automation service. The localization methods of the
 * IContractChangeTypeProcess proxy write them to the local store. The base class calls
 * CallWebService with the tracked sequence numbers. ProcessReceivedData then saves the
 * decompressed batch and advances the tracking to the batch's highest sequence number. A batch
 * with no items returns false and changes nothing. Deleted localizations are removed for their
 * code and language, and others are added or updated with their description.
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
  internal class ContractChangeTypeLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContractChangeTypeLocalization>>>
  {
    public ContractChangeTypeLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
      : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
    {
    }

    public override ProcessTypes ProcessType { get { return ProcessTypes.ContractChangeTypeLocalizationDownload; } }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.ContractChangeTypeLocalization;
      }
    }

    protected override bool VerifyCountOnStart
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Stays false, matching CallWebService, which only reads the first sequence number.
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
        // ContractChangeTypeDownload is listed as the process this one depends on.
        return new List<ProcessTypes>() { ProcessTypes.ContractChangeTypeDownload };
      }
    }

    protected override CompressedMessage<IEnumerable<ContractChangeTypeLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // The request carries the first tracked sequence number and the negotiated batch size.
      return service.GetContractChangeTypeLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
    }

    protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ContractChangeTypeLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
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
                        // Example: localizations with sequence numbers 20, 22 and 21 leave 22 as
                        // the new starting point.
                        SequenceNumber = items.Max(x => x.SequenceNumber)
                    }
                };

      return true;
    }

    private void Save(List<ContractChangeTypeLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
    {
      var proxy = Proxy.Current.Factory.CreateProxy<IContractChangeTypeProcess>();

      int dataTotalSaveToDB = localizations.Count;
      int currentDataSaveToDB = 0;

      try
      {
        // Localizations are written in ascending sequence order, here 20, 21, 22.
        foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
        {
          currentDataSaveToDB++;
          // Before each item BeginTransaction receives the batch total, and after it
          // CommitTransaction receives the item's 1-based position. The base class turns these
          // into database transactions.
          this.BeginTransaction(dataTotalSaveToDB);

          if (local.Deleted)
          {
            // A deletion is keyed by entity code and language code together, so other languages of
            // the same code are left alone.
            proxy.Call((x) => x.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
          }
          else
          {
            proxy.Call((x) => x.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));
            // The sequence number is recorded for additions and updates only.
            this.UpdateDataTrackingData(local.SequenceNumber);
          }

          this.CommitTransaction(currentDataSaveToDB);
          progress++;
          // progress is shared across batches, so a batch of 3 starting at 10 reports 11, 12 and
          // 13.
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
      }
      catch (Exception ex)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving contract change type localization download data", ex);
        this.RollbackTransaction();
        // Logging, rolling back and rethrowing lets the base class see the original error. Already
        // committed localizations remain.
        throw;
      }
    }
  }
}
